/*
 * Serializable action record tagged ActionType.SetAnimalCapacity. It holds a public BuildingType
 * field and an AnimalCapacities map from AnimalType to int, which the constructor creates empty;
 * FollowUpActions and Preconditions are left null until assigned.
 */
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;
namespace garvoVo.Logic.ABV.Model.Actions
{
    [System.Serializable]
    public class SetAnimalCapacityAction : IAction
    {
        public BuildingType BuildingType;
        public SetAnimalCapacityAction()
        {
            this.ActionType = ActionType.SetAnimalCapacity;
            this.AnimalCapacities = new Dictionary<AnimalType, int>();
        }
        public ActionType ActionType { get; set; }
        public List<IAction> FollowUpActions { get; set; }
        public List<IPrecondition> Preconditions { get; set; }
        public bool Repeatable { get; set; }
        public Dictionary<AnimalType, int> AnimalCapacities { get; set; }
    }
}
