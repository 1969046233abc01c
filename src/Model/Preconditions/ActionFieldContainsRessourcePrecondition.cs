/*
 * Serializable precondition tagged PreconditionType.ActionFieldContainsRessource. It names an
 * action field by int ActionFieldId and holds a RessourceType and an int Amount, plus the Blocking
 * flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class ActionFieldContainsRessourcePrecondition : IPrecondition
    {
        public ActionFieldContainsRessourcePrecondition()
        {
            this.PreconditionType = PreconditionType.ActionFieldContainsRessource;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public RessourceType RessourceType { get; set; }
        public int ActionFieldId { get; set; }
        public int Amount { get; set; }
    }
}
