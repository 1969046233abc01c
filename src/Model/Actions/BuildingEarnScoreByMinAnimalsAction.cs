/*
 * Serializable action record tagged ActionType.BuildingEarnScoreByMinAnimals. It keeps BaseScore
 * and BuildingType as public fields rather than properties, next to ScoreByAnimals, a map from
 * each AnimalType to a pair of two ints that the constructor creates empty.
 */
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;
namespace garvoVo.Logic.ABV.Model.Actions
{
    [System.Serializable]
    public class BuildingEarnScoreByMinAnimalsAction : IAction
    {
        public int BaseScore;
        public BuildingType BuildingType;
        public BuildingEarnScoreByMinAnimalsAction()
        {
            this.ActionType = ActionType.BuildingEarnScoreByMinAnimals;
            this.ScoreByAnimals = new Dictionary<AnimalType, KeyValuePair<int, int>>();
        }
        public ActionType ActionType { get; set; }
        public List<IAction> FollowUpActions { get; set; }
        public List<IPrecondition> Preconditions { get; set; }
        public bool Repeatable { get; set; }
        public Dictionary<AnimalType, KeyValuePair<int, int>> ScoreByAnimals { get; set; }
    }
}
