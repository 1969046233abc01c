/*
 * Serializable precondition tagged PreconditionType.MaxRessourceOnField that pairs a RessourceType
 * with an int Amount. Only the tag separates it from the MaxRessource and MinRessourceOnField
 * records.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class MaxRessourceOnFieldPrecondition : IPrecondition
    {
        public MaxRessourceOnFieldPrecondition()
        {
            this.PreconditionType = PreconditionType.MaxRessourceOnField;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public RessourceType RessourceType { get; set; }
        public int Amount { get; set; }
    }
}
