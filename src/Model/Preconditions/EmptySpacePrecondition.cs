/*
 * Serializable precondition tagged PreconditionType.EmptySpace; it holds no position or amount,
 * only the tag and the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class EmptySpacePrecondition : IPrecondition
    {
        public EmptySpacePrecondition()
        {
            this.PreconditionType = PreconditionType.EmptySpace;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
