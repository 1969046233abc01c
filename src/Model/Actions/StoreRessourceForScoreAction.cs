using System;
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.Model.Actions
{
    /// <summary>
    /// Serialization includes both lists, so their items must be of serializable types.
    /// </summary>
    [Serializable]
    public class StoreRessourceForScoreAction : IAction
    {
        /// <summary>
        /// Creates a new instance of type "StoreRessourceForScoreAction".
        /// </summary>
        public StoreRessourceForScoreAction()
        {
            // Score and Amount start at 0 and RessourceType keeps its enum default, so each must
            // be set before the action has any effect.
            this.ActionType = ActionType.StoreRessourceForScore;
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
        public List<IPrecondition>Preconditions { get; set; }

        /// <summary>
        /// Gets or sets wether an acition it is repeatable.
        /// </summary>
        public bool Repeatable { get; set; }
        
        /// <summary>
        /// Gets or sets the ressource type to check for.
        /// </summary>
        public RessourceType RessourceType { get; set; }

        /// <summary>
        /// Gets or sets the score to give.
        /// </summary>
        public int Score { get; set; }

        /// <summary>
        /// Gets or sets the amount of ressources needed.
        /// </summary>
        public int Amount { get; set; }
    }
}
