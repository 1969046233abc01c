/*
 * Serializable precondition tagged PreconditionType.PlayerActionsLeft that stores one int Amount,
 * 0 unless assigned, beside the Blocking flag.
 */
namespace garvoVo.Logic.ABV.Model.Preconditions
{
    [System.Serializable]
    public class PlayerActionsLeftPrecondition : IPrecondition
    {
        public PlayerActionsLeftPrecondition()
        {
            this.PreconditionType = PreconditionType.PlayerActionsLeft;
        }
        public PreconditionType PreconditionType { get; set; }
        public bool Blocking { get; set; }
        public int Amount { get; set; }
    }
}
