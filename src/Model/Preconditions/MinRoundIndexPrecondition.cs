/*
 * Serializable precondition tagged PreconditionType.MinRoundIndex that stores one int Index, the
 * counterpart of MaxRoundIndexPrecondition, plus the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class MinRoundIndexPrecondition : IPrecondition
    {
        public MinRoundIndexPrecondition()
        {
            this.PreconditionType = PreconditionType.MinRoundIndex;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public int Index { get; set; }
    }
}
