/*
 * Serializable precondition tagged PreconditionType.ActivePlayerGuid that holds one player Guid in
 * PlayerId alongside the Blocking flag; the constructor does not set PlayerId.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class ActivePlayerGuidPrecondition : IPrecondition
    {
        public ActivePlayerGuidPrecondition()
        {
            this.PreconditionType = PreconditionType.ActivePlayerGuid;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public System.Guid PlayerId { get; set; }
    }
}
