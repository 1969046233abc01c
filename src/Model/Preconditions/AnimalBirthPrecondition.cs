/*
 * Serializable precondition tagged PreconditionType.AnimalBirth that names a single AnimalType,
 * which keeps its enum default until assigned, plus the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class AnimalBirthPrecondition : IPrecondition
    {
        public AnimalBirthPrecondition()
        {
            this.PreconditionType = PreconditionType.AnimalBirth;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public AnimalType AnimalType { get; set; }
    }
}
