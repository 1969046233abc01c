/*
 * Serializable precondition tagged PreconditionType.FreeFutterTrogField, a tag separate from
 * FreeFutterTrog, that holds nothing but the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class FreeFutterTrogFieldPrecondition : IPrecondition
    {
        public FreeFutterTrogFieldPrecondition()
        {
            this.PreconditionType = PreconditionType.FreeFutterTrogField;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
