using System;
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.Model.Actions
{
    /// <summary>
    /// BuildingType keeps the enum's zero value until set, so an unset instance looks the same as
    /// one set to that value.
    /// </summary>
    [Serializable]
    public class UpgradeStallAction : IAction
    {
        /// <summary>
        /// Creates a new instance of type "UpgradeStallAction".
        /// </summary>
        public UpgradeStallAction()
        {
            // FollowUpActions stays null, while PayDictionary and Preconditions start empty, with
            // one amount per ressource type.
            this.ActionType = ActionType.UpgradeStall;
            this.PayDictionary = new Dictionary<RessourceType, int>();
            this.Preconditions = new List<IPrecondition>();
        }

        /// <summary>
        /// Gets or sets the action type.
        /// </summary>
        public ActionType ActionType { get; set; }

        /// <summary>
        /// Gets or sets the follow up actions.
        /// </summary>
        public List<IAction> FollowUpActions { get; set; }

        /// <summary>
        /// Gets or sets the preconditions.
        /// </summary>
        public List<IPrecondition> Preconditions { get; set; }

        /// <summary>
        /// Gets or sets wether an acition it is repeatable.
        /// </summary>
        public bool Repeatable { get; set; }
        
        /// <summary>
        /// Gets or sets the building type of the stall type farmfield to upgrade.
        /// </summary>
        public BuildingType BuildingType { get; set; }

        /// <summary>
        /// Gets or sets the pay dictionary.
        /// </summary>
        public Dictionary<RessourceType, int> PayDictionary { get; set; }
    }
}
