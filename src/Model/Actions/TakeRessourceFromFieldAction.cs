/*
 * Serializable action record tagged ActionType.TakeRessourceFromField that names an
 * ActionFieldType and holds a map from RessourceType to int. Its constructor does not create
 * Ressources, so that map and both lists start null.
 */
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;
namespace garvoVo.Logic.ABV.Model.Actions
{
    [System.Serializable]
    public class TakeRessourceFromFieldAction : IAction
    {
        public TakeRessourceFromFieldAction()
        {
            this.ActionType = ActionType.TakeRessourceFromField;
        }
        public ActionType ActionType { get; set; }
        public List<IAction> FollowUpActions { get; set; }
        public List<IPrecondition> Preconditions { get; set; }
        public bool Repeatable { get; set; }
        public Dictionary<RessourceType, int> Ressources { get; set; }
        public ActionFieldType FieldType { get; set; }
    }
}
