/*
 * Precondition tagged PreconditionType.InRoadRow by its constructor; it names no row, and only
 * Blocking can be set.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class InRoadRowPrecondition : IPrecondition
    {
        public InRoadRowPrecondition()
        {
            this.PreconditionType = PreconditionType.InRoadRow;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
