using System;
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.Model.Actions
{
    /// <summary>
    /// Serialization includes both lists, so their items must be of serializable types.
    /// </summary>
    [Serializable]
    public class RemoveRessourceFromActionFieldAction : IAction
    {
        /// <summary>
        /// Creates a new instance of type "RemoveRessourceFromActionFieldAction".
        /// </summary>
        public RemoveRessourceFromActionFieldAction()
        {
            // ActionFieldId and Amount are 0 and RessourceType keeps its enum default until set;
            // an unset ActionFieldId looks the same as an explicit 0.
            this.ActionType = ActionType.RemoveRessourceFromActionField;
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
        /// Gets or sets the id of the action field.
        /// </summary>
        public int ActionFieldId { get; set; }

        /// <summary>
        /// Gets or sets the amount to remove.
        /// </summary>
        public int Amount { get; set; }

        /// <summary>
        /// Gets or sets the ressource type to remove.
        /// </summary>
        public RessourceType RessourceType { get; set; }
    }
}
