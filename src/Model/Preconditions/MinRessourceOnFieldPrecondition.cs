/*
 * Serializable precondition tagged PreconditionType.MinRessourceOnField that pairs a RessourceType
 * with an int Amount. It has the same members as MaxRessourceOnFieldPrecondition and differs only
 * in tag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class MinRessourceOnFieldPrecondition : IPrecondition
    {
        public MinRessourceOnFieldPrecondition()
        {
            this.PreconditionType = PreconditionType.MinRessourceOnField;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public RessourceType RessourceType { get; set; }
        public int Amount { get; set; }
    }
}
