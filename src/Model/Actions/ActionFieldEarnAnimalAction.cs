using System;
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.Model.Actions
{
    /// <summary>
    /// Runtime serialization also needs every IAction and IPrecondition held in the lists to be of
    /// a serializable type.
    /// </summary>
    [Serializable]
    public class ActionFieldEarnAnimalAction : IAction
    {
        /// <summary>
        /// Creates a new instance of type "ActionFieldEarnAnimalAction".
        /// </summary>
        public ActionFieldEarnAnimalAction()
        {
            // Only ActionType is preset; Amount starts at 0, the lists stay null, and the public
            // setter can still change the type.
            this.ActionType = ActionType.ActionFieldEarnAnimal;
        }

        /// <summary>
        /// Gets or sets the animal type that needs to be earned.
        /// </summary>
        public AnimalType AnimalType { get; set; }
        
        /// <summary>
        /// Gets or sets the amount that needs to be earned.
        /// </summary>
        public int Amount { get; set; }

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
    }
}
