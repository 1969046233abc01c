/*
 * Serializable precondition tagged PreconditionType.OnUnbuiltFuttertrog, a tag separate from
 * UnbuiltFuttertrog, with only the Blocking flag as data.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class OnUnbuiltFuttertrogPrecondition : IPrecondition
    {
        public OnUnbuiltFuttertrogPrecondition()
        {
            this.PreconditionType = PreconditionType.OnUnbuiltFuttertrog;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
