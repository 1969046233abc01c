/*
 * Describes an action as a tree: each action may carry follow-up actions and preconditions, plus a
 * Repeatable flag.
 */
using garvoVo.Logic.ABV.Model.Preconditions;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.Model.Actions
{
    public interface IAction
    {
        ActionType ActionType { get; set; }

        List<IAction> FollowUpActions { get; set; }

        List<IPrecondition> Preconditions { get; set; }

        bool Repeatable { get; set; }
    }
}
