/*
 * Precondition with no data of its own: the constructor tags it PreconditionType.BuiltStall, and
 * only the Blocking flag is left to configure.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class BuiltStallPrecondition : IPrecondition
    {
        public BuiltStallPrecondition()
        {
            this.PreconditionType = PreconditionType.BuiltStall;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
