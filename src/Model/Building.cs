using garvoVo.Logic.ABV.Model.Actions;
using garvoVo.Logic.ABV.Model.Preconditions;
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.Model
{
    /// <summary>
    /// Template and state for one building type. Game.AllBuildings keys it by BuildingType.
    /// </summary>
    [Serializable]
    public class Building
    {
        /// <summary>
        /// All collections start empty, so a building with no hooks or costs contributes nothing.
        /// BuildAction stays null until assigned.
        /// </summary>
        public Building()
        {
            AnimalCapacities = new Dictionary<AnimalType, int>();
            OnPlaceActions = new List<IAction>();
            OnTurnActions = new List<IAction>();
            ScoreActions = new List<IAction>();

            BeforeReproduction1Actions = new List<IAction>();
            BeforeReproduction2Actions = new List<IAction>();
            AfterReproductionActions = new List<IAction>();

            Preconditions = new List<IPrecondition>();
            AnimalCost = new Dictionary<AnimalType, int>();

            // Starts empty, so a missing key means no animal of that type has been recorded in
            // this building.
            PresentAnimals = new Dictionary<AnimalType, int>();
        }

        /// <summary>
        /// Building type.
        /// </summary>
        public BuildingType BuildingType { get; set; }

        /// <summary>
        /// Flat score of a building (max. 7 points)
        /// </summary>
        public float ScoreValue { get; set; }

        /// <summary>
        /// Animal capacities per type. (2 animals per field for example) This is the TOTAL capcity - not per farm field.
        /// </summary>
        public Dictionary<AnimalType, int> AnimalCapacities { get; set; }

        /// <summary>
        /// Animal present in building.
        /// </summary>
        public Dictionary<AnimalType, int> PresentAnimals { get; set; }
        
        /// <summary>
        /// OnPlace Actions.
        /// </summary>
        public List<IAction> OnPlaceActions { get; set; }

        /// <summary>
        /// OnTurnEnd Actions.
        /// AnimalMate for example.
        /// </summary>
        public List<IAction> OnTurnActions { get; set; }

        /// <summary>
        /// OnScoring Actions.
        /// AnimalsScore for example.
        /// </summary>
        public List<IAction> ScoreActions { get; set; }
      
        /// <summary>
        /// Hook lists for the steps before and after reproduction. Each starts empty in the
        /// constructor.
        /// </summary>
        public List<IAction> BeforeReproduction1Actions { get; set; }
        public List<IAction> BeforeReproduction2Actions { get; set; }
        public List<IAction> AfterReproductionActions { get; set; }

        /// <summary>
        /// Build Action.
        /// </summary>
        public IAction BuildAction { get; set; }

        /// <summary>
        /// Preconditions before being able to take this building.
        /// </summary>
        public List<IPrecondition> Preconditions { get; set; }

        /// <summary>
        /// Can any animal be placed here?
        /// </summary>
        public bool CanPlaceAnimal { get; set; }

        /// <summary>
        /// Building cost for any animal.
        /// </summary>
        public Dictionary<AnimalType, int> AnimalCost { get; set; }

        /// <summary>
        /// Is this building used for animal scoring
        /// </summary>
        public bool AnimalScore { get; set; }
    }
}
