/*
 * Serializable precondition tagged PreconditionType.CanAffordSpecialBuilding that stores no
 * amounts and no building; Blocking is its only setting.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class CanAffordSpecialBuildingPrecondition : IPrecondition
    {
        public CanAffordSpecialBuildingPrecondition()
        {
            this.PreconditionType = PreconditionType.CanAffordSpecialBuilding;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
