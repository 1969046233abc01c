/*
 * Serializable precondition tagged PreconditionType.ActionFieldUsed by its constructor; it carries
 * nothing beyond that tag and the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class ActionFieldUsedPrecondition : IPrecondition
    {
        public ActionFieldUsedPrecondition()
        {
            this.PreconditionType = PreconditionType.ActionFieldUsed;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
