using System;
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.Model.Actions
{
    /// <summary>
    /// Serialization includes every list here, AnimalTypes too, so their items must be
    /// serializable.
    /// </summary>
    [Serializable]
    public class PlayerEarnChosenAnimalAction : IAction
    {
        /// <summary>
        /// Creates a new instance of type "PlayerEarnChosenAnimalAction".
        /// </summary>
        public PlayerEarnChosenAnimalAction()
        {
            // AnimalTypes starts null, so there is nothing to choose from until a list is
            // assigned; Amount starts at 0.
            this.ActionType = ActionType.PlayerEarnChosenAnimal;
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
        /// Gets or sets the animal type to earn (make a choice).
        /// </summary>
        public List<AnimalType> AnimalTypes { get; set; }

        /// <summary>
        /// Gets or sets the amount to earn.
        /// </summary>
        public int Amount { get; set; }
    }
}
