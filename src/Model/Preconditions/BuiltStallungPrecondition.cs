/*
 * Precondition with no data of its own, tagged PreconditionType.BuiltStallung by its constructor;
 * Blocking is the only other setting it holds.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class BuiltStallungPrecondition : IPrecondition
    {
        public BuiltStallungPrecondition()
        {
            this.PreconditionType = PreconditionType.BuiltStallung;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
