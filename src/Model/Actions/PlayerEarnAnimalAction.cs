/*
 * Serializable action record tagged ActionType.PlayerEarnAnimal that maps each AnimalType to an
 * int amount in EarnedAnimals, alongside a PlayerId Guid. The constructor creates EarnedAnimals
 * and FollowUpActions empty; Preconditions stays null.
 */
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;
namespace garvoVo.Logic.ABV.Model.Actions
{
    [System.Serializable]
    public class PlayerEarnAnimalAction : IAction
    {
        public PlayerEarnAnimalAction()
        {
            this.ActionType = ActionType.PlayerEarnAnimal;
            this.EarnedAnimals = new Dictionary<AnimalType, int>();
            this.FollowUpActions = new List<IAction>();
        }
        public Dictionary<AnimalType, int> EarnedAnimals { get; set; }
        public ActionType ActionType { get; set; }
        public List<IAction> FollowUpActions { get; set; }
        public List<IPrecondition> Preconditions { get; set; }
        public bool Repeatable { get; set; }
        public System.Guid PlayerId { get; set; }
    }
}
