/*
 * Serializable precondition tagged PreconditionType.SpecialBuildingBuiltAmount that stores one int
 * Amount, 0 until assigned, alongside the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class SpecialBuildingBuiltAmountPrecondition : IPrecondition
    {
        public SpecialBuildingBuiltAmountPrecondition()
        {
            this.PreconditionType = PreconditionType.SpecialBuildingBuiltAmount;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public int Amount { get; set; }
    }
}
