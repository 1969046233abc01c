using System;
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.Model.Actions
{
    /// <summary>
    /// Preconditions and ChosenAnimals have no initial value and stay null, so code reading them
    /// must check for null first.
    /// </summary>
    [Serializable]
    public class PayDifferentAnimalAction : IAction
    {
        /// <summary>
        /// Creates a new instance of type "PayDifferentAnimalAction".
        /// </summary>
        public PayDifferentAnimalAction()
        {
            // Only FollowUpActions is created. AnimalTypeAmount, Amount and DependentEarning keep
            // their defaults of 0, 0 and false until set.
            this.ActionType = ActionType.PayDifferentAnimal;
            this.FollowUpActions = new List<IAction>();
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
        /// Gets or sets how many different animal need to be payed.
        /// </summary>
        public int AnimalTypeAmount { get; set; }

        /// <summary>
        /// Gets or sets the amount of the animals.
        /// </summary>
        public int Amount { get; set; }

        /// <summary>
        /// Gets or sets the animals chosen by the player.
        /// </summary>
        public List<AnimalType> ChosenAnimals { get; set; }

        /// <summary>
        /// Gets or sets wether "DependentEarning" is set for the pay.
        /// </summary>
        public bool DependentEarning { get; set; }
    }
}
