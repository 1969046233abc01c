/*
 * A goal of type Row, identified only by a BorderDirection.
 */
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.AI.AIGoals
{
    public class AIRowGoal : IABVAIGoal
    {
        public ABVAIGoalType GoalType { get { return ABVAIGoalType.Row; } }

        public BorderDirection Direction { get; set; }
    }
}
