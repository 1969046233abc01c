/*
 * Serializable action record tagged ActionType.AddAnimalCapacitiesToUnusedFields that holds
 * per-AnimalType int amounts keyed either by BorderDirection or by RowType. The constructor
 * creates only the row map, empty; follow-ups and preconditions stay null.
 */
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model.Preconditions;
namespace garvoVo.Logic.ABV.Model.Actions
{
    [System.Serializable]
    public class AddAnimalCapacitiesToUnusedFieldsAction : IAction
    {
        public AddAnimalCapacitiesToUnusedFieldsAction()
        {
            this.ActionType = ActionType.AddAnimalCapacitiesToUnusedFields;
            this.AddCapacitiesToUnusedRows = new Dictionary<RowType, Dictionary<AnimalType, int>>();
        }
        public ActionType ActionType { get; set; }
        public List<IAction> FollowUpActions { get; set; }
        public List<IPrecondition> Preconditions { get; set; }
        public bool Repeatable { get; set; }
        /// <summary>
        /// Unlike the row map, the constructor does not create this one, so it is null until
        /// assigned.
        /// </summary>
        public Dictionary<BorderDirection, Dictionary<AnimalType, int>> AddCapacitiesToUnusedNeighbours { get; set; }
        public Dictionary<RowType, Dictionary<AnimalType, int>> AddCapacitiesToUnusedRows { get; set; }
    }
}
