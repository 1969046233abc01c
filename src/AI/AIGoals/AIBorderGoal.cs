/*
 * A goal of type Borders, made of an Amount and a list of border positions. Each position is a
 * field coordinate plus a side.
 */
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.AI.AIGoals
{
    public class AIBorderGoal : IABVAIGoal
    {
        public AIBorderGoal()
        {
            // The list starts empty, so callers can add positions right after construction without
            // a null check.
            BorderPositions = new List<BorderPosition>();
        }

        public ABVAIGoalType GoalType { get { return ABVAIGoalType.Borders; } }

        public int Amount { get; set; }

        public List<BorderPosition> BorderPositions { get; set; }
    }
}
