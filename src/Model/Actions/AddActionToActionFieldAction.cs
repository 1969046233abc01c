/*
 * Serializable action record tagged ActionType.AddActionToActionField by its constructor; it holds
 * one further IAction in Action, so actions can nest. FollowUpActions and Preconditions stay null
 * until assigned.
 */
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;
namespace garvoVo.Logic.ABV.Model.Actions
{
    [System.Serializable]
    public class AddActionToActionFieldAction : IAction
    {
        public AddActionToActionFieldAction()
        {
            this.ActionType = ActionType.AddActionToActionField;
        }
        public ActionType ActionType { get; set; }
        public List<IAction> FollowUpActions { get; set; }
        public List<IPrecondition> Preconditions { get; set; }
        public bool Repeatable { get; set; }
        public IAction Action { get; set; }
    }
}
