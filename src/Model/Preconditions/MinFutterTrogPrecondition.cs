/*
 * Serializable precondition tagged PreconditionType.MinFutterTrog that stores a single int Amount,
 * which stays 0 until assigned, plus the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class MinFutterTrogPrecondition : IPrecondition
    {
        public MinFutterTrogPrecondition()
        {
            this.PreconditionType = PreconditionType.MinFutterTrog;
        }
        public int Amount { get; set; }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
