/*
 * Serializable precondition tagged PreconditionType.UnbuiltFuttertrog, kept apart from
 * OnUnbuiltFuttertrog by its tag, with only the Blocking flag as data.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class UnbuiltFuttertrogPrecondition : IPrecondition
    {
        public UnbuiltFuttertrogPrecondition()
        {
            this.PreconditionType = PreconditionType.UnbuiltFuttertrog;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
