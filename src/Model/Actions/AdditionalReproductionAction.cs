/*
 * Serializable action record tagged ActionType.AdditionalReproduction that names one player by
 * Guid in PlayerId. Its constructor creates an empty Preconditions list, but it does not set
 * FollowUpActions, which stays null, or PlayerId.
 */
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model;
using garvoVo.Logic.ABV.Model.Preconditions;
namespace garvoVo.Logic.ABV.Model.Actions
{
    [System.Serializable]
    public class AdditionalReproductionAction : IAction
    {
        public AdditionalReproductionAction()
        {
            this.ActionType = ActionType.AdditionalReproduction;
            this.Preconditions = new List<IPrecondition>();
        }
        public ActionType ActionType { get; set; }
        public List<IAction> FollowUpActions { get; set; }
        public List<IPrecondition> Preconditions { get; set; }
        public bool Repeatable { get; set; }
        public System.Guid PlayerId { get; set; }
    }
}
