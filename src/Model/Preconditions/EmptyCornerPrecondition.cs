/*
 * Precondition with no data of its own, tagged PreconditionType.EmptyCorner by its constructor and
 * configurable only through the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class EmptyCornerPrecondition : IPrecondition
    {
        public EmptyCornerPrecondition()
        {
            this.PreconditionType = PreconditionType.EmptyCorner;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
