/*
 * Serializable precondition tagged PreconditionType.FreeFutterTrog, separate from the
 * FreeFutterTrogField variant, with only the Blocking flag as data.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class FreeFutterTrogPrecondition : IPrecondition
    {
        public FreeFutterTrogPrecondition()
        {
            this.PreconditionType = PreconditionType.FreeFutterTrog;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
