using System;
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.Model.Actions
{
    [Serializable]
    public class PlaceBuildingAction : IAction
    {
        /// <summary>
        /// Creates a new instance of type "PlaceBuildingAction".
        /// </summary>
        public PlaceBuildingAction()
        {
            // Both lists start empty. BuildingType keeps the enum's zero value until set, so an
            // unset instance looks the same as one set to that value.
            this.ActionType = ActionType.PlaceBuilding;
            this.FollowUpActions = new List<IAction>();
            this.Preconditions = new List<IPrecondition>();
        }

        /// <summary>
        /// Gets or sets the action type.
        /// </summary>
        public ActionType ActionType { get; set; }

        /// <summary>
        /// Gets or sets the follow up action.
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
        /// Gets or sets the building type of the target building.
        /// </summary>
        public BuildingType BuildingType { get; set; }
    }
}
