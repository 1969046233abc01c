/*
 * Serializable action record tagged ActionType.PayChosenAnimalAction that holds an int Amount and
 * a list of AnimalTypes. The constructor creates empty FollowUpActions and Preconditions lists,
 * but it does not create AnimalTypes, which stays null until assigned.
 */
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;
namespace garvoVo.Logic.ABV.Model.Actions
{
    [System.Serializable]
    public class PayChosenAnimalAction : IAction
    {
        public PayChosenAnimalAction()
        {
            this.ActionType = ActionType.PayChosenAnimalAction;
            this.FollowUpActions = new List<IAction>();
            this.Preconditions = new List<IPrecondition>();
        }
        public ActionType ActionType { get; set; }
        public List<IAction> FollowUpActions { get; set; }
        public List<IPrecondition> Preconditions { get; set; }
        public bool Repeatable { get; set; }
        public int Amount { get; set; }
        public List<AnimalType> AnimalTypes { get; set; }
    }
}
