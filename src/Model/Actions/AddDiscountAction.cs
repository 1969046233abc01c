/*
 * Serializable action record tagged ActionType.AddDiscount that maps each RessourceType to an int
 * amount in DiscountDict, which the constructor creates empty; FollowUpActions and Preconditions
 * remain null until set.
 */
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;
namespace garvoVo.Logic.ABV.Model.Actions
{
    [System.Serializable]
    public class AddDiscountAction : IAction
    {
        public AddDiscountAction()
        {
            this.ActionType = ActionType.AddDiscount;
            this.DiscountDict = new Dictionary<RessourceType, int>();
        }
        public ActionType ActionType { get; set; }
        public List<IAction> FollowUpActions { get; set; }
        public List<IPrecondition> Preconditions { get; set; }
        public bool Repeatable { get; set; }
        public Dictionary<RessourceType, int> DiscountDict { get; set; }
    }
}
