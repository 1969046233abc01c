using System;
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.Model.Actions
{
    /// <summary>
    /// Both lists are serialized with this object, so their items must be serializable too.
    /// </summary>
    [Serializable]
    public class LockBuildingAction : IAction
    {
        /// <summary>
        /// Creates a new instance of type "LockBuildingAction".
        /// </summary>
        public LockBuildingAction()
        {
            // Only the type is preset; the lists stay null and Repeatable false until assigned.
            this.ActionType = ActionType.LockBuilding;
        }

        /// <summary>
        /// Gets or sets the action type.
        /// </summary>
        public ActionType ActionType { get; set; }

        /// <summary>
        /// Gets or sets the preconditions.
        /// </summary>
        public List<IPrecondition> Preconditions { get; set; }

        /// <summary>
        /// Gets or sets wether an acition it is repeatable.
        /// </summary>
        public bool Repeatable { get; set; }

        /// <summary>
        /// Gets or sets the follow up actions.
        /// </summary>
        public List<IAction> FollowUpActions { get; set; }
    }
}
