/*
 * Serializable precondition tagged PreconditionType.MinAnimalAmount. Its Animals map, created
 * empty by the constructor, holds an int for each AnimalType, so one record can name several
 * animal types at once.
 */
using System.Collections.Generic;
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class MinAnimalAmountPrecondition : IPrecondition
    {
        public MinAnimalAmountPrecondition()
        {
            this.PreconditionType = PreconditionType.MinAnimalAmount;
            this.Animals = new Dictionary<AnimalType, int>();
        }
        public Dictionary<AnimalType, int> Animals { get; set; }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
