/*
 * Precondition tagged PreconditionType.StallOrThrough, sharing its name stem with
 * MoveStallOrThroughAction; only Blocking can be set.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class StallOrThroughPrecondition : IPrecondition
    {
        public StallOrThroughPrecondition()
        {
            this.PreconditionType = PreconditionType.StallOrThrough;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
