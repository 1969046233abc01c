/*
 * Holds the state of one player's turn in progress: the action field in use, the action waiting to
 * be completed, queued follow-up actions, the player's current choices of objects, direction,
 * building, resource and animal, and counters and flags that steer the step. Game keeps one
 * instance per player in PlayerRoundDescriptions.
 */
using garvoVo.Logic.ABV;
using garvoVo.Logic.ABV.Model.Actions;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.Model
{
    public class ActiveRoundDescription 
    {
        public ActionFieldType ActiveActionField { get; set; }

        public IAction ActionToComplete { get; set; }

        public List<IAction> EnqueuedActions { get; set; }

        public List<int> SelectedObjIDs { get; set; }

        public BorderDirection SelectedDirection { get; set; }

        public BuildingType SelectedBuilding { get; set; }

        public RessourceType SelectedRessource { get; set; }

        public AnimalType SelectedAnimal { get; set; }

        public ReplyType ReplyType { get; set; }

        public int ObjectMaxPlaceAmount { get; set; }

        public int FreePlaceAmount { get; set; }

        public bool Completing { get; set; }

        public bool Answer { get; set; }

        public bool RecalculateFarm { get; set; }

        public bool PreventAnimalLoss { get; set; }

        /// <summary>
        /// Both lists are created once here, and Clear empties them in place.
        /// </summary>
        public ActiveRoundDescription()
        {
            EnqueuedActions = new List<IAction>();
            SelectedObjIDs = new List<int>();
        }

        /// <summary>
        /// Resets the state to None and zero between turns. ReplyType and Answer are not touched,
        /// so they keep their last values.
        /// </summary>
        public void Clear()
        {
            PreventAnimalLoss = false;

            ActiveActionField = ActionFieldType.None;
            ActionToComplete = null;
            EnqueuedActions.Clear();
            SelectedObjIDs.Clear();
            SelectedDirection = BorderDirection.None;
            ObjectMaxPlaceAmount = 0;
            FreePlaceAmount = 0;
            SelectedBuilding = BuildingType.None;
            SelectedRessource = RessourceType.None;
            SelectedAnimal = AnimalType.None;
            Completing = false;
            RecalculateFarm = false;
        }
    }
}
