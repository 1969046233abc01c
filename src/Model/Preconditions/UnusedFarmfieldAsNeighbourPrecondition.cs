/*
 * Serializable precondition tagged PreconditionType.UnusedFarmfieldAsNeighbour that names one
 * BuildingType, left at the enum default until assigned, plus the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class UnusedFarmfieldAsNeighbourPrecondition : IPrecondition
    {
        public UnusedFarmfieldAsNeighbourPrecondition()
        {
            this.PreconditionType = PreconditionType.UnusedFarmfieldAsNeighbour;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public BuildingType BuildingType { get; set; }
    }
}
