/*
 * Serializable precondition tagged PreconditionType.MinAnimalOnField that pairs one AnimalType
 * with an int Amount. Its members match MaxAnimalOnFieldPrecondition; only the tag differs.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class MinAnimalOnFieldPrecondition : IPrecondition
    {
        public MinAnimalOnFieldPrecondition()
        {
            this.PreconditionType = PreconditionType.MinAnimalOnField;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public AnimalType AnimalType { get; set; }
        public int Amount { get; set; }
    }
}
