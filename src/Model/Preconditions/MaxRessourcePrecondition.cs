/*
 * Serializable precondition tagged PreconditionType.MaxRessource that holds a RessourceType and an
 * int Amount, both at their defaults until assigned, plus the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class MaxRessourcePrecondition : IPrecondition
    {
        public MaxRessourcePrecondition()
        {
            this.PreconditionType = PreconditionType.MaxRessource;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public RessourceType RessourceType { get; set; }
        public int Amount { get; set; }
    }
}
