/*
 * Serializable action record tagged ActionType.SetMinAnimalToReproduce that carries one int Value,
 * which is 0 until assigned. The constructor sets only the tag, so both lists also start null.
 */
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;
namespace garvoVo.Logic.ABV.Model.Actions
{
    [System.Serializable]
    public class SetMinAnimalToReproduceAction : IAction
    {
        public SetMinAnimalToReproduceAction()
        {
            this.ActionType = ActionType.SetMinAnimalToReproduce;
        }
        public int Value { get; set; }
        public ActionType ActionType { get; set; }
        public List<IAction> FollowUpActions { get; set; }
        public List<IPrecondition> Preconditions { get; set; }
        public bool Repeatable { get; set; }
    }
}
