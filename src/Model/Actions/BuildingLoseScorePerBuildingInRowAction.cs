/*
 * Serializable action record tagged ActionType.BuildingLoseScorePerBuildingInRow that holds a
 * BaseScore, a MalusPerBuilding, a RowType and a BuildingType. The constructor sets only the type
 * tag, so every other member keeps its default until assigned.
 */
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;
namespace garvoVo.Logic.ABV.Model.Actions
{
    [System.Serializable]
    public class BuildingLoseScorePerBuildingInRowAction : IAction
    {
        public BuildingLoseScorePerBuildingInRowAction()
        {
            this.ActionType = ActionType.BuildingLoseScorePerBuildingInRow;
        }
        public ActionType ActionType { get; set; }
        public List<IAction> FollowUpActions { get; set; }
        public List<IPrecondition> Preconditions { get; set; }
        public bool Repeatable { get; set; }
        public RowType RowType { get; set; }
        public int MalusPerBuilding { get; set; }
        public int BaseScore { get; set; }
        public BuildingType BuildingType { get; set; }
    }
}
