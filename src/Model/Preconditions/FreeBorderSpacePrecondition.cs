/*
 * Serializable precondition tagged PreconditionType.FreeBorderSpace; it stores no count or
 * direction, which leaves only the Blocking flag to set.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class FreeBorderSpacePrecondition : IPrecondition
    {
        public FreeBorderSpacePrecondition()
        {
            this.PreconditionType = PreconditionType.FreeBorderSpace;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
