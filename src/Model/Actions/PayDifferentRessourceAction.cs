using System;
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.Model.Actions
{
    /// <summary>
    /// Serialization includes both lists, so their items must be of serializable types.
    /// </summary>
    [Serializable]
    public class PayDifferentRessourceAction : IAction
    {
        /// <summary>
        /// Creates a new instance of type "PayDifferentRessourceAction".
        /// </summary>
        public PayDifferentRessourceAction()
        {
            // RessourceTypeAmount and Amount both start at 0; they are separate counts, one of
            // different types and one of ressources.
            this.ActionType = ActionType.PayDifferentRessource;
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
        /// Gets or sets how many different ressource need to be payed.
        /// </summary>
        public int RessourceTypeAmount { get; set; }

        /// <summary>
        /// Gets or sets the amount of the ressources.
        /// </summary>
        public int Amount { get; set; }
    }
}
