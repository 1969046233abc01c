/*
 * Serializable precondition tagged PreconditionType.MinAnimalOfMultipleTypes that combines an int
 * Amount, a list of AnimalTypes and the SingleFromDifferenTypes flag. The constructor does not
 * create AnimalTypes, so it is null until assigned.
 */
using System.Collections.Generic;
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class MinAnimalOfMultipleTypesPrecondition : IPrecondition
    {
        public MinAnimalOfMultipleTypesPrecondition()
        {
            this.PreconditionType = PreconditionType.MinAnimalOfMultipleTypes;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public int Amount { get; set; }
        public List<AnimalType> AnimalTypes { get; set; }
        public bool SingleFromDifferenTypes { get; set; }
    }
}
