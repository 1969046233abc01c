/*
 * Serializable precondition tagged PreconditionType.UnusedFarmfield that combines an int Amount
 * with a Connected flag; these default to 0 and false until assigned.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class UnusedFarmfieldPrecondition : IPrecondition
    {
        public UnusedFarmfieldPrecondition()
        {
            this.PreconditionType = PreconditionType.UnusedFarmfield;
        }
        public int Amount { get; set; }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public bool Connected { get; set; }
    }
}
