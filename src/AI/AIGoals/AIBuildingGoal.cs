/*
 * A goal of type Building, naming a building type and the X and Y coordinates it targets.
 */
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.AI.AIGoals
{
    public class AIBuildingGoal : IABVAIGoal
    {
        public ABVAIGoalType GoalType { get { return ABVAIGoalType.Building; } }

        public BuildingType BuildingType { get; set; }

        public int XPosition { get; set; }

        public int YPosition { get; set; }
    }
}
