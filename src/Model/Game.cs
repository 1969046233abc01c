using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.ABV.Model.Actions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace garvoVo.Logic.ABV.Model
{
    /// <summary>
    /// Full state of one match. PreviousState holds a nested copy used for undo.
    /// </summary>
    [Serializable]
    public class Game : IBaseGame<Game, Player, Statistics>
    {
        public NetworkGameInfos NetworkGameInfos { get; set; }

        /// <summary>
        /// Game ID. Guid format requried by the garvoVo API.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// All turn steps played by the players.
        /// </summary>
        public List<TurnStep> TurnSteps { get; set; }

        /// <summary>
        /// Previous game state. Used for undo action.
        /// </summary>
        public Game PreviousState { get; set; }

        /// <summary>
        /// Current game phase.
        /// </summary>
        public GamePhase GamePhase { get; set; }

        /// <summary>
        /// Dictionary containing all players.
        /// </summary>
        public Dictionary<Guid, Player> Players { get; set; }

        /// <summary>
        /// Players which have ended their turn.
        /// </summary>
        public List<Guid> EndTurnRequest { get; set; }

        /// <summary>
        /// Player to start game.
        /// </summary>
        public Guid StartPlayer { get; set; }

        /// <summary>
        /// Current player.
        /// </summary>
        public Guid CurrentPlayer { get; set; }

        /// <summary>
        /// Last worker placed player
        /// </summary>
        public Guid LastWorkerPlacedPlayer { get; set; }

        public Guid PlayerOneID { get; set; }
        public Guid PlayerTwoID { get; set; }

        public List<Guid> PlayerGuidsSorted { get; set; }

        public void StripGameForSending()
        {

        }

        /// <summary>
        /// Current round
        /// </summary>
        public int CurrentRound { get; set; }

        /// <summary>
        /// Round, where the last field have to be placed.
        /// </summary>
        public int FinalRoundIndex { get; set; }

        /// <summary>
        /// Building caches of this game.
        /// </summary>
        public Dictionary<BuildingType, Building> AllBuildings { get; set; }

        /// <summary>
        /// Can the player place a building (in this case even a start field - farm field at the end of the game) instead of a worker on a field?
        /// This is only allowed when the farm is nearby enough to any previous farm fields.
        /// </summary>
        public int EarnFarmFieldsLeft { get; set; }

        /// <summary>
        /// Currently available buildings.
        /// </summary>
        public List<BuildingType> AvailableBuildings { get; set; }

        public MetaGameInfos MetaGameInfos { get; set; }

        /// <summary>
        /// Cache for all action fields.
        /// </summary>
        public Dictionary<ActionFieldType, ActionField> ActionFields { get; set; }

        /// <summary>
        /// if there is another stall avalible via action
        /// </summary>
        public int StallStallungLeft { get; set; }

        /// <summary>
        /// if there is another trough avalible via action
        /// </summary>
        public int FutterTrogLeft { get; set; }

        public Dictionary<Guid, ActiveRoundDescription> PlayerRoundDescriptions { get; set; }

        public ActionFieldType FillPhaseActionField { get; set; }
        public bool PlacingAnimals { get; set; }

        /// <summary>
        /// Public fields, not properties. They are advanced only through the two Get methods below.
        /// </summary>
        public int NextObjectIndex;

        public int NextPastureIndex;

        /// <summary>
        /// Parallel play setting
        /// </summary>
        public bool ParallelPlay;

        /// <summary>
        /// Goal lists for the two player seats, created empty in the constructor.
        /// </summary>
        public List<AI.IABVAIGoal> Player1AIGoals;
        public List<AI.IABVAIGoal> Player2AIGoals;

        /// <summary>
        /// Post-increment returns the current value and then advances it, so a new game hands out 0
        /// first, then 1, and so on.
        /// </summary>
        public int GetNextObjectIndex()
        {
            return NextObjectIndex++;
        }

        /// <summary>
        /// Same scheme as GetNextObjectIndex, with a separate counter, so pasture ids and object
        /// ids can overlap.
        /// </summary>
        public int GetNextPastureIndex()
        {
            return NextPastureIndex++;
        }

        public AdditionalReproductionAction ExtraBreedAction;

        /// <summary>
        /// PlayerGuidsSorted, PlayerOrder and ExtraBreedAction stay null until they are assigned.
        /// </summary>
        public Game()
        {
            Players = new Dictionary<Guid, Player>();
            AllBuildings = new Dictionary<BuildingType, Building>();
            AvailableBuildings = new List<BuildingType>();
            ActionFields = new Dictionary<ActionFieldType, ActionField>();
            PlayerRoundDescriptions = new Dictionary<Guid, ActiveRoundDescription>();
            EndTurnRequest = new List<Guid>();

            NetworkGameInfos = new NetworkGameInfos();
            MetaGameInfos = new MetaGameInfos();
            TurnSteps = new List<TurnStep>();
            Player1AIGoals = new List<AI.IABVAIGoal>();
            Player2AIGoals = new List<AI.IABVAIGoal>();
        }

        /// <summary>
        /// Returns a new list, so callers can add or remove entries without changing TurnSteps. The
        /// TurnStep objects themselves are shared.
        /// </summary>
        public List<TurnStep> GetAllTurnSteps()
        {
            List<TurnStep> turnSteps = new List<TurnStep>();
            turnSteps.AddRange(TurnSteps);
            return turnSteps;
        }

        /// <summary>
        /// Builds a new dictionary on each call. Its keys and player objects are the same instances
        /// as in Players.
        /// </summary>
        public Dictionary<Guid, IBasePlayerBase> BasePlayersDict()
        {
            Dictionary<Guid, IBasePlayerBase> dict = Players.ToDictionary(pair => pair.Key, pair => (IBasePlayerBase)pair.Value);
            return dict;
        }

        public List<Guid> PlayerOrder { get; set; }
    }
}
