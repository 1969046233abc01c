/*
 * Serializable precondition tagged PreconditionType.MinBorder that stores a single int Amount, 0
 * until assigned, alongside the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class MinBorderPrecondition : IPrecondition
    {
        public MinBorderPrecondition()
        {
            this.PreconditionType = PreconditionType.MinBorder;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public int Amount { get; set; }
    }
}
