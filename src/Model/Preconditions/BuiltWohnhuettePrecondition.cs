/*
 * Serializable precondition tagged PreconditionType.BuiltWohnhuette by its constructor; apart from
 * that tag it holds only the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class BuiltWohnhuettePrecondition : IPrecondition
    {
        public BuiltWohnhuettePrecondition()
        {
            this.PreconditionType = PreconditionType.BuiltWohnhuette;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
