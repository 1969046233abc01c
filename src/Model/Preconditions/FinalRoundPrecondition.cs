/*
 * Precondition tagged PreconditionType.FinalRound by its constructor; unlike the round-index
 * preconditions, it stores no index.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class FinalRoundPrecondition : IPrecondition
    {
        public FinalRoundPrecondition()
        {
            this.PreconditionType = PreconditionType.FinalRound;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
