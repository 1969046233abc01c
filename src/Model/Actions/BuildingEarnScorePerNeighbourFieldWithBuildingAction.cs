/*
 * Serializable action record tagged ActionType.BuildingEarnScorePerNeighbourFieldWithBuilding that
 * holds a BaseScore, a ScorePerNeighbour amount and a BuildingType. The constructor sets only the
 * tag, so these three and both lists keep their defaults until assigned.
 */
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;
namespace garvoVo.Logic.ABV.Model.Actions
{
    [System.Serializable]
    public class BuildingEarnScorePerNeighbourFieldWithBuildingAction : IAction
    {
        public BuildingEarnScorePerNeighbourFieldWithBuildingAction()
        {
            this.ActionType = ActionType.BuildingEarnScorePerNeighbourFieldWithBuilding;
        }
        public ActionType ActionType { get; set; }
        public List<IAction> FollowUpActions { get; set; }
        public List<IPrecondition> Preconditions { get; set; }
        public bool Repeatable { get; set; }
        public int ScorePerNeighbour { get; set; }
        public BuildingType BuildingType { get; set; }
        public int BaseScore { get; set; }
    }
}
