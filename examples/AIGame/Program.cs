/*
 * Plays one game between two computer players from the command line and prints its course. Main
 * reads the two AI names and an optional building list. Play builds the game, starts the
 * GameLogicController and then runs queued AI answers one at a time until DisplayEndGame sets the
 * end flag. The logic calls back through IABVMessageManager: the Display and Interaction methods
 * queue a call into the matching player's AI, and the Request methods pass that AI's choices on to
 * static GameLogicController methods, handing the host back in each time. Animal placing is kept
 * per player and queued again after animal moves until the AI ends its action or turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseController;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Social;
using garvoVo.Logic.ABV.AI;
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Examples
{
    /// <summary>
    /// Does the host's part for a game between two computer players: hands each request to the GameLogicController
    /// and, once that request has returned, lets the player's AI answer what the logic asked of it.
    /// </summary>
    public class AIGameHost : ABVDummyMessageManager, IABVMessageManager
    {
        /// <summary>
        /// Set by Play; Name and every queued answer read players from it, so they only work after
        /// Play has created the game.
        /// </summary>
        public Game Game;
        /// <summary>
        /// Maps each player's id to the AI that plays it; it is filled before StartGame, which
        /// already gets the host and may call back into it.
        /// </summary>
        private readonly Dictionary<Guid, IabvAI> ais = new Dictionary<Guid, IabvAI>();
        /// <summary>
        /// The pending placing call per player; an entry exists only while that player is in a
        /// placing step, and RequestEndAction or RequestEndTurn removes it.
        /// </summary>
        private readonly Dictionary<Guid, Action> placing = new Dictionary<Guid, Action>();
        /// <summary>
        /// FIFO of deferred AI calls; the Do methods of the AIs run only from Play's loop, never
        /// from inside a logic callback.
        /// </summary>
        private readonly Queue<Action> answers = new Queue<Action>();
        private readonly Action<string> log;
        /// <summary>
        /// Set only by DisplayEndGame; Play's loop checks it after each answer.
        /// </summary>
        private bool ended;

        public AIGameHost(Action<string> log)
        {
            this.log = log;
        }

        /// <summary>
        /// Matches the name exactly and case-sensitively, so "hanno" or any other name throws an
        /// ArgumentException listing the three accepted names.
        /// </summary>
        public static IabvAI CreateAI(string name)
        {
            switch (name)
            {
                case "Hanno": return new ABVHannoAI();
                case "Template": return new ABVTemplateAI();
                case "Test": return new ABVTestAI();
                default: throw new ArgumentException("Unknown AI: " + name + " (Hanno, Template or Test)");
            }
        }

        /// <summary>
        /// Both players get fresh ids and are named after the AI type plus their seat, so Template
        /// against Template shows as "ABVTemplateAI 1" and "ABVTemplateAI 2". Returns the finished
        /// game, or throws if the game stalls.
        /// </summary>
        public Game Play(IabvAI first, IabvAI second, List<string> specialBuildings)
        {
            var players = new List<PlayerIdNamePic>
            {
                new PlayerIdNamePic { Id = Guid.NewGuid(), Name = first.GetType().Name + " 1" },
                new PlayerIdNamePic { Id = Guid.NewGuid(), Name = second.GetType().Name + " 2" }
            };
            var description = new CustomGameDescription
            {
                GameType = GameType.ABV,
                GameId = Guid.NewGuid(),
                TurnTimeInMinutes = 60,
                SortedPlayerNamePairs = players,
                AdditionalGameData = new ABVAdditionalGameData
                {
                    RoundAmount = 8,
                    WorkersAmount = 3,
                    FarmFieldExpansions = 5,
                    StallStallungen = 5,
                    FutterTrogCount = 10,
                    SelectedBuildings = specialBuildings
                }
            };

            IGameLogicController<Game, Player, Statistics> logic = new GameLogicController();
            Game = logic.CreateNewGame(description);
            ais[players[0].Id] = first;
            ais[players[1].Id] = second;
            // Logs the keys of AllBuildings past the first seven, in the dictionary's own order.
            log("Special buildings: " + string.Join(", ", Game.AllBuildings.Keys.Skip(7)));

            // Callbacks made during StartGame only fill the queue that the loop below then drains.
            logic.StartGame(Game, this);
            for (int steps = 0; !ended; steps++)
            {
                // Every step of the game comes from a queued answer, so an empty queue before
                // DisplayEndGame means nothing can move any more; the cap stops an endless
                // exchange after 100001 answers. CurrentRound is shown plus one, so a CurrentRound
                // of 0 reads as round 1.
                if (answers.Count == 0 || steps > 100000)
                    throw new Exception("The game stalled in " + Game.GamePhase + " of round " + (Game.CurrentRound + 1));
                // Running an answer may queue more answers through the callbacks it triggers; they
                // run in later iterations, in the order they were queued.
                answers.Dequeue()();
            }
            return Game;
        }

        private string Name(Guid playerId)
        {
            return Game.Players[playerId].Name;
        }

        /// <summary>
        /// The AI and player are looked up when the answer runs, not when it is queued.
        /// </summary>
        private void Answer(Guid playerId, Action<IabvAI, Player> call)
        {
            answers.Enqueue(() => call(ais[playerId], Game.Players[playerId]));
        }

        /// <summary>
        /// Replaces any earlier placing call for this player and queues its first run.
        /// </summary>
        private void AnswerPlacing(Guid playerId, Action<IabvAI, Player> call)
        {
            placing[playerId] = () => call(ais[playerId], Game.Players[playerId]);
            PlaceAgain(playerId);
        }

        // the player places animals until it ends its action or turn; a call queued before that is dropped
        private void PlaceAgain(Guid playerId)
        {
            // The lambda reads placing only when it runs, so if a later AnswerPlacing has stored a
            // new call for the same player, this older queued run executes that new call.
            answers.Enqueue(() => { if (placing.TryGetValue(playerId, out Action place)) place(); });
        }

        private void AnimalsMoved(Guid playerId)
        {
            IabvAI ai = ais[playerId];
            // Moves matter only while the player is placing; the AI's ReactToAnimalPlacement then
            // decides whether it is asked to place again.
            if (placing.ContainsKey(playerId) && ((ai as ABVTemplateAI)?.ReactToAnimalPlacement() ?? ((ABVTestAI)ai).ReactToAnimalPlacement()))
                PlaceAgain(playerId);
        }

        void IABVMessageManager.DisplayFillPhase(int roundIndex) => log("Round " + roundIndex);
        /// <summary>
        /// Unlike the two lines below, this call is not stored in placing, so animal moves never
        /// repeat it.
        /// </summary>
        void IABVMessageManager.DisplayWorkPhase(Guid currentPlayer, bool actualchange) => Answer(currentPlayer, (ai, p) => ai.DoPlaceWorker(Game, p, this));
        /// <summary>
        /// DoActionDone and DoBreedingPhase run as placing steps, repeated after animal moves until
        /// the AI ends its action or turn.
        /// </summary>
        void IABVMessageManager.DisplayActionDone(Guid playerId) => AnswerPlacing(playerId, (ai, p) => ai.DoActionDone(Game, p, this));
        void IABVMessageManager.DisplayPlayerControls(Guid playerId) => AnswerPlacing(playerId, (ai, p) => ai.DoBreedingPhase(Game, p, this));
        /// <summary>
        /// Placements and removals, automatic ones included, both count as animal moves.
        /// </summary>
        void IABVMessageManager.DisplayAnimalPlaced(Guid playerid, AnimalType animalType, int targetField, int amount, bool autoplaced) => AnimalsMoved(playerid);
        void IABVMessageManager.DisplayAnimalRemoved(Guid playerId, AnimalType animalType, int targetField, int amount) => AnimalsMoved(playerId);

        /// <summary>
        /// Of the Interaction parameters, only amount and the animalTypes lists are passed to the
        /// AI; the others are not passed on.
        /// </summary>
        void IABVMessageManager.InteractionPlaceBorder(int borderstoplace, Dictionary<RessourceType, int> payDictionary, Guid playerId, int freeborders) => Answer(playerId, (ai, p) => ai.DoPlaceBorders(Game, p, this));
        void IABVMessageManager.InteractionEarnFarmFields(Guid playerId) => Answer(playerId, (ai, p) => ai.DoEarnFarmField(Game, p, this));
        void IABVMessageManager.InteractionPlaceFutterTrog(int futtertrogtoplace, Dictionary<RessourceType, int> payDictionary, Guid playerId, int freeAmount) => Answer(playerId, (ai, p) => ai.DoPlaceFutterTrog(Game, p, this));
        void IABVMessageManager.InteractionUpgradeStall(BuildingType buildingType, Dictionary<RessourceType, int> payDictionary, Guid playerId, int buildingamount) => Answer(playerId, (ai, p) => ai.DoUpgradeStall(Game, p, this));
        void IABVMessageManager.InteractionChooseSpecialBuilding(List<BuildingType> availableBuildings, Guid playerId) => Answer(playerId, (ai, p) => ai.DoChooseSpecialBuilding(Game, p, this));
        void IABVMessageManager.InteractionPlaceBuilding(BuildingType buildingType, Guid playerId) => Answer(playerId, (ai, p) => ai.DoPlaceBuilding(Game, p, this));
        void IABVMessageManager.InteractionPayWoodStone(int amount, Guid playerId, ActionFieldType activeActionField) => Answer(playerId, (ai, p) => ai.DoPayRessource(Game, p, amount, this));
        void IABVMessageManager.InteractionPlayerChoseAnimal(List<AnimalType> animalTypes, Guid playerId) => Answer(playerId, (ai, p) => ai.DoPlayerEarnChosenAnimal(Game, p, animalTypes, this));
        void IABVMessageManager.InteractionUpgradeWohnhuette(BuildingType buildingType, Guid playerId) => Answer(playerId, (ai, p) => ai.DoUpgradeWohnhuette(Game, p, this));
        void IABVMessageManager.InteractionPlayerPayChosenAnimal(List<AnimalType> animalTypes, Guid playerId) => Answer(playerId, (ai, p) => ai.DoPlayerPayChosenAnimal(Game, p, animalTypes, this));
        void IABVMessageManager.InteractionOptional(string locaCode, Guid playerId) => Answer(playerId, (ai, p) => ai.DoOptional(Game, p, this));

        void IABVMessageManager.DisplayPlaceBuilding(BuildingType buildingType, Guid playerId, int selectedFarmField) => log("  " + Name(playerId) + " builds " + buildingType);
        void IABVMessageManager.DisplayUpgradeWohnhuette(BuildingType buildingType, Guid playerId, int selectedFarmField) => log("  " + Name(playerId) + " builds " + buildingType);
        void IABVMessageManager.DisplayUpgradeStalls(BuildingType buildingType, Guid playerId, List<int> selectedFarmFields) => log("  " + Name(playerId) + " builds " + buildingType);
        void IABVMessageManager.DisplayBreeding(Dictionary<AnimalType, int> newAnimals, Guid playerId, bool showplayercontrols) => log("  " + Name(playerId) + " breeds " + string.Join(", ", newAnimals.Keys));
        void IABVMessageManager.DisplayLostAnimals(Dictionary<AnimalType, int> lostAnimals, Guid playerId) => log("  " + Name(playerId) + " loses " + string.Join(", ", lostAnimals.Select(a => a.Value + " " + a.Key)));

        void IABVMessageManager.DisplayEndGame(ABVScoreDetail player1ScoreDetail, ABVScoreDetail player2ScoreDetail, float totalPlayer1Score, float totalPlayer2Score, Guid winnerid, bool regularwin, bool surrender)
        {
            log(Name(Game.PlayerOneID) + ": " + totalPlayer1Score + " points, " + Name(Game.PlayerTwoID) + ": " + totalPlayer2Score + " points");
            log("Winner: " + Name(winnerid));
            // Play's loop stops once the answer that led here has returned; answers still queued
            // are not run.
            ended = true;
        }

        void IABVMessageManager.RequestPlaceWorker(Guid playerid, ActionFieldType targetField)
        {
            log("  " + Name(playerid) + " -> " + targetField);
            // The logic may call back into the host during this call, which only queues further
            // answers.
            GameLogicController.PlaceWorker(Game, targetField, playerid, this);
        }

        void IABVMessageManager.RequestEndAction(Guid playerId)
        {
            // Removing before EndAction keeps any placing step that the logic starts during that
            // call, instead of deleting it afterwards.
            placing.Remove(playerId);
            GameLogicController.EndAction(Game, playerId, this);
        }

        void IABVMessageManager.RequestEndTurn(Guid playerId)
        {
            placing.Remove(playerId);
            GameLogicController.EndTurn(Game, playerId, this);
        }

        /// <summary>
        /// The logic takes the target field before the amount, the reverse of this request's
        /// parameter order.
        /// </summary>
        void IABVMessageManager.RequestPlaceAnimal(Guid playerId, AnimalType animaltype, int amount, int targetFarmField) => GameLogicController.PlaceAnimal(Game, playerId, animaltype, targetFarmField, amount, this);
        void IABVMessageManager.RequestRemoveAnimal(Guid playerId, AnimalType animalType, int targetField, int amount) => GameLogicController.RemoveAnimal(Game, playerId, animalType, targetField, amount, this);
        void IABVMessageManager.RequestCompleteActionPlaceObject(Guid playerId, List<int> targetObjectIds) => GameLogicController.CompleteActionPlaceObjects(Game, playerId, targetObjectIds, this);
        void IABVMessageManager.RequestCompleteActionDone(Guid playerId) => GameLogicController.CompleteActionDone(Game, playerId, this);
        void IABVMessageManager.RequestCompleteActionDirection(Guid playerId, BorderDirection targetDirection) => GameLogicController.CompleteActionChooseDirection(Game, playerId, targetDirection, this);
        void IABVMessageManager.RequestCompleteActionChooseRessource(Guid playerId, RessourceType targetRessourceType) => GameLogicController.CompleteActionChooseRessource(Game, playerId, targetRessourceType, this);
        void IABVMessageManager.RequestCompleteActionChooseBuilding(Guid playerId, BuildingType targetBuildingType) => GameLogicController.CompleteActionChooseBuilding(Game, playerId, targetBuildingType, this);
        void IABVMessageManager.RequestCompleteActionChooseAnimal(Guid playerId, AnimalType targetAnimalType) => GameLogicController.CompleteActionChooseAnimal(Game, playerId, targetAnimalType, this);
        void IABVMessageManager.RequestCompleteActionOptional(Guid playerId, bool answer) => GameLogicController.CompleteActionOptional(Game, playerId, answer, this);
        void IABVMessageManager.RequestAdditionalAction(Guid playerid, string actionType) => GameLogicController.AdditionalAction(Game, playerid, actionType, this);
        void IABVMessageManager.RequestCompleteMoveStallTrough(Guid playerId, int fromid, int toid, bool istrough) => GameLogicController.CompleteActionMoveStallTrough(Game, playerId, fromid, toid, istrough, this);
    }

    public static class Program
    {
        /// <summary>
        /// Returns 2 after printing usage when fewer than two AI names are given; an unknown name
        /// or a stalled game ends in an exception, so 0 is returned only after a finished game.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: AIGame <Hanno|Template|Test> <Hanno|Template|Test> [Building,Building,...]");
                return 2;
            }
            // The third argument is split on commas without trimming, so "A,B" gives "A" and "B",
            // while "A, B" keeps the space in " B".
            List<string> buildings = args.Length > 2 ? args[2].Split(',').ToList() : new List<string>();
            new AIGameHost(Console.WriteLine).Play(AIGameHost.CreateAI(args[0]), AIGameHost.CreateAI(args[1]), buildings);
            return 0;
        }
    }
}
