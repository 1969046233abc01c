/*
 * Serializable precondition tagged PreconditionType.GamePhase that names one GamePhase in Phase,
 * which keeps the enum default until assigned, plus the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class GamePhasePrecondition : IPrecondition
    {
        public GamePhasePrecondition()
        {
            this.PreconditionType = PreconditionType.GamePhase;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public GamePhase Phase { get; set; }
    }
}
