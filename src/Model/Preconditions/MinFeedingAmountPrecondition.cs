/*
 * Serializable precondition that holds one int Amount. Its constructor sets the tag
 * PreconditionType.MinFeedingTroughAmount, whose name differs from the class name.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class MinFeedingAmountPrecondition : IPrecondition
    {
        public MinFeedingAmountPrecondition()
        {
            this.PreconditionType = PreconditionType.MinFeedingTroughAmount;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public int Amount { get; set; }
    }
}
