/*
 * Serializable precondition tagged PreconditionType.MaxRoundIndex that stores one int Index, 0
 * until assigned, plus the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class MaxRoundIndexPrecondition : IPrecondition
    {
        public MaxRoundIndexPrecondition()
        {
            this.PreconditionType = PreconditionType.MaxRoundIndex;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public int Index { get; set; }
    }
}
