/*
 * Each goal class reports one of these four types through GoalType, so code can branch on the kind
 * of goal.
 */
namespace garvoVo.Logic.ABV.AI
{
    public enum ABVAIGoalType
    {
        Row,
        Building,
        Borders,
        Throughs,
    }

    public interface IABVAIGoal
    {
        ABVAIGoalType GoalType { get; }
    }
}
