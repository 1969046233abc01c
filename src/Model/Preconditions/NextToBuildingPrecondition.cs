/*
 * Serializable precondition tagged PreconditionType.NextToBuilding that names one BuildingType,
 * left at the enum default until assigned, plus the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class NextToBuildingPrecondition : IPrecondition
    {
        public NextToBuildingPrecondition()
        {
            this.PreconditionType = PreconditionType.NextToBuilding;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public BuildingType BuildingType { get; set; }
    }
}
