/*
 * Serializable precondition tagged PreconditionType.StallStallungLeft by its constructor; it
 * carries no count of its own, only the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class StallStallungLeftPrecondition : IPrecondition
    {
        public StallStallungLeftPrecondition()
        {
            this.PreconditionType = PreconditionType.StallStallungLeft;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
    }
}
