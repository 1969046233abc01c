using System;
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.Model.Actions
{
    /// <summary>
    /// BuildingType is a public field, not a property; runtime serialization still includes it
    /// along with the list contents.
    /// </summary>
    [Serializable]
    public class EmptyAnimalsAction : IAction
    {
        /// <summary>
        /// The target farmfield.
        /// </summary>
        public BuildingType BuildingType;

        /// <summary>
        /// Creates a new instance of type "EmptyAnimalsAction".
        /// </summary>
        public EmptyAnimalsAction()
        {
            // BuildingType keeps its enum default until assigned; the lists stay null and
            // Repeatable false.
            this.ActionType = ActionType.EmptyAnimals;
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
    }
}
