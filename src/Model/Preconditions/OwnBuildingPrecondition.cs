/*
 * Serializable precondition tagged PreconditionType.OwnBuilding that names one BuildingType, left
 * at the enum default until assigned, plus the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class OwnBuildingPrecondition : IPrecondition
    {
        public OwnBuildingPrecondition()
        {
            this.PreconditionType = PreconditionType.OwnBuilding;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public BuildingType BuildingType { get; set; }
    }
}
