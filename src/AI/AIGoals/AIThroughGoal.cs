/*
 * A goal of type Throughs, with an Amount and a list of positions. This file also defines
 * BorderPosition, which the Borders goal uses too.
 */
using garvoVo.Logic.ABV.Model;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.AI.AIGoals
{
    public class AIThroughGoal : IABVAIGoal
    {
        public AIThroughGoal()
        {
            // Starts empty, as the Borders goal does, so the list is not null unless the setter
            // replaces it.
            Positions = new List<BorderPosition>();
        }

        public ABVAIGoalType GoalType { get { return ABVAIGoalType.Throughs; } }

        public int Amount { get; set; }

        public List<BorderPosition> Positions { get; set; }
    }

    /// <summary>
    /// A field coordinate (X, Y) plus one side of that field, given as a BorderDirection.
    /// </summary>
    public class BorderPosition
    {
        public int FieldPosX { get; set; }

        public int FieldPosY { get; set; }

        public BorderDirection BorderDirection { get; set; }
    }
}
