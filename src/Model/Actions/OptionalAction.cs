/*
 * Serializable action record tagged ActionType.Optional. Its constructor creates FollowUpActions
 * and Preconditions empty, so callers can add to them without a null check; LocaCode is a string
 * left null until assigned.
 */
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;
namespace garvoVo.Logic.ABV.Model.Actions
{
    [System.Serializable]
    public class OptionalAction : IAction
    {
        public OptionalAction()
        {
            this.ActionType = ActionType.Optional;
            this.FollowUpActions = new List<IAction>();
            this.Preconditions = new List<IPrecondition>();
        }
        public ActionType ActionType { get; set; }
        public List<IAction> FollowUpActions { get; set; }
        public List<IPrecondition> Preconditions { get; set; }
        public bool Repeatable { get; set; }
        public string LocaCode { get; set; }
    }
}
