/*
 * Serializable precondition tagged PreconditionType.MaxAnimalOnField that pairs one AnimalType
 * with an int Amount. It matches MinAnimalOnFieldPrecondition member for member but carries a
 * different tag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class MaxAnimalOnFieldPrecondition : IPrecondition
    {
        public MaxAnimalOnFieldPrecondition()
        {
            this.PreconditionType = PreconditionType.MaxAnimalOnField;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public AnimalType AnimalType { get; set; }
        public int Amount { get; set; }
    }
}
