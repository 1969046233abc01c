/*
 * Drives a two-player farming game as a phase state machine on a shared Game object, covering
 * creation and start, worker placement, turn passing, the return, pre-breeding, breeding and
 * after-breeding steps, animal placement, scoring and the end of the game. Most static methods
 * check game.GamePhase, set the next phase and then call the method for that phase, so one request
 * can run several phases in a row until a player must answer. Player answers arrive through the
 * CompleteAction methods, which fill that player's ActiveRoundDescription and hand over to
 * ActionController. EndAction advances the phase sequence once a step is finished, and the message
 * manager receives every display event along the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic;
using garvoVo.BaseLogic.BaseController;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Social;
using garvoVo.Logic.ABV.Model;
using garvoVo.Logic.ABV.Model.Actions;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.Controllers
{
    /// <summary>
    /// Holds no instance state of its own. Everything a game needs between calls lives on the Game
    /// passed in, such as GamePhase, CurrentPlayer, PlayerRoundDescriptions, EndTurnRequest and
    /// ExtraBreedAction.
    /// </summary>
    public class GameLogicController : garvoVo.BaseLogic.BaseController.IGameLogicController<garvoVo.Logic.ABV.Model.Game, garvoVo.Logic.ABV.Model.Player, garvoVo.Logic.ABV.Model.Statistics>
    {
        #region Public Methods and Operators

        /// <summary>
        /// Returns a new list of 200 freshly generated Guids. Each call yields a different set, and
        /// the method reads and writes no game state.
        /// </summary>
        public static List<Guid> CreateGuidsSet()
        {
            List<Guid> result = new List<Guid>();
            for (int i = 0; i < 200; i++)
            {
                result.Add(Guid.NewGuid());
            }
            return result;
        }

        /// <summary>
        /// Unpacks a CustomGameDescription into the static overload and then copies each player's
        /// ImageUrl, which that overload does not take. AdditionalGameData must be an
        /// ABVAdditionalGameData, or the cast throws InvalidCastException. Only the first and last
        /// entries of SortedPlayerNamePairs are used, so two distinct players are expected.
        /// </summary>
        public Game CreateNewGame(CustomGameDescription gameDescription)
        {
            CustomGameDescription abvGameDescription = gameDescription;
            ABVAdditionalGameData agd = (ABVAdditionalGameData)abvGameDescription.AdditionalGameData;

            PlayerIdNamePic p1 = gameDescription.SortedPlayerNamePairs.First();
            PlayerIdNamePic p2 = gameDescription.SortedPlayerNamePairs.Last();

            Game result = CreateNewGame(abvGameDescription.GameType, gameDescription.SortedPlayerNamePairs, abvGameDescription.GameId, abvGameDescription.TurnTimeInMinutes, agd.FarmFieldExpansions, agd.StallStallungen,
                                        agd.FutterTrogCount, agd.RoundAmount, agd.WorkersAmount, agd.SelectedBuildings);

            result.Players[p1.Id].ImageUrl = p1.ImageUrl;
            result.Players[p2.Id].ImageUrl = p2.ImageUrl;

            return result;
        }

        /// <summary>
        /// Builds the initial Game in GamePhase.Fill without running any phase; StartGame must
        /// follow to run the first FillPhase. CurrentRound starts at -1 so that the first FillPhase
        /// raises it to 0. FinalRoundIndex is roundAmount - 1, so a roundAmount of 8 gives rounds 0
        /// to 7. The first pair becomes PlayerOneID and StartPlayer, and the last pair becomes
        /// PlayerTwoID.
        /// </summary>
        public static Game CreateNewGame(GameType gameType, List<PlayerIdNamePic> sortedPlayerNamePairs, Guid gameid, int turnTimeInMinutes, int farmFieldExpansions, int stallStallungen, int futterTrogCount, int roundAmount, int workersAmount, List<string> specialBuildings)
        {
            Game game = new Game
                        {
                            CurrentPlayer = Guid.Empty,
                            CurrentRound = -1,
                            EarnFarmFieldsLeft = farmFieldExpansions,
                            FinalRoundIndex = roundAmount - 1,
                            StartPlayer = Guid.Empty,
                            Id = gameid,
                            MetaGameInfos = new MetaGameInfos
                                            {
                                                GameType = gameType,
                                                TimeForTurn = TimeSpan.FromMinutes(turnTimeInMinutes),
                                                GameStartDate = DateTime.UtcNow,
                                            },
                            StallStallungLeft = stallStallungen,
                            FutterTrogLeft = futterTrogCount,
                            NextObjectIndex = 0,
                            NextPastureIndex = 0
                        };

            // The first turn deadline is one TimeForTurn after creation. SwapPlayer renews it each
            // time the turn passes to the other player.
            game.MetaGameInfos.NextTurnDueTime = DateTime.UtcNow + game.MetaGameInfos.TimeForTurn;


            game.PlayerOneID = sortedPlayerNamePairs.First().Id;
            game.PlayerTwoID = sortedPlayerNamePairs.Last().Id;
            


            // Seeds TurnSteps with one empty step. SetGameToPreviousState reads the last element
            // of this list, so it needs at least one entry.
            game.TurnSteps.Add(new TurnStep());
            // The special buildings arrive as names. GetAdditionalGameData later rebuilds such a
            // list from the keys of AllBuildings.
            game.AllBuildings = BuildingController.CreateAllBuildings(specialBuildings);

            // Both players get the same workersAmount. Each player is keyed by their own id, and
            // the rest of the controller looks players up through PlayerOneID, PlayerTwoID and
            // CurrentPlayer.
            Player player1 = PlayerController.CreatePlayer(sortedPlayerNamePairs.First().Name, sortedPlayerNamePairs.First().Id, game, workersAmount);
            game.Players.Add(player1.Id, player1);
            Player player2 = PlayerController.CreatePlayer(sortedPlayerNamePairs.Last().Name, sortedPlayerNamePairs.Last().Id, game, workersAmount);
            game.Players.Add(player2.Id, player2);
            game.StartPlayer = player1.Id;

            // Every building type except Wohnhuette, Stall and Stallung starts as available. Stall
            // and Stallung are instead scored in CalculatePlayerScore through StallBuilt and
            // StallungenBuilt.
            foreach (KeyValuePair<BuildingType, Building> building in game.AllBuildings)
            {
                if (building.Key == BuildingType.Wohnhuette || building.Key == BuildingType.Stall || building.Key == BuildingType.Stallung)
                {
                    continue;
                }
                game.AvailableBuildings.Add(building.Key);
            }

            // Action fields are created fresh for each game. FillPhase and ReturnPhase later walk
            // every entry of this dictionary.
            game.ActionFields = ActionFieldController.CreateActionFields();
            game.GamePhase = GamePhase.Fill;

            // Each player needs an ActiveRoundDescription before play begins. PlaceWorker,
            // SwapPlayer, EndAction and the CompleteAction methods index this dictionary by player
            // id without checking for the key.
            game.PlayerRoundDescriptions[sortedPlayerNamePairs.First().Id] = new ActiveRoundDescription();
            game.PlayerRoundDescriptions[sortedPlayerNamePairs.Last().Id] = new ActiveRoundDescription();
            
            return game;
        }

        /// <summary>
        /// Falls back to ABVDummyMessageManager when no manager is given. A supplied manager must
        /// also implement IABVMessageManager, because the as-cast would otherwise hand null to
        /// FillPhase, which calls it. The game must still be in GamePhase.Fill, as CreateNewGame
        /// leaves it, or FillPhase throws.
        /// </summary>
        public void StartGame(Game game, IMessageManagerBase messageManager)
        {
            if (messageManager == null)
            {
                messageManager = new ABVDummyMessageManager();
            }
            FillPhase(game, messageManager as IABVMessageManager);
        }

        /// <summary>
        /// Reports only SelectedBuildings: the key names of AllBuildings from position 7 onward, in
        /// enumeration order. With 9 buildings this gives the names at positions 7 and 8. With 7 or
        /// fewer buildings the list is empty.
        /// </summary>
        public IAdditionalGameData GetAdditionalGameData(Game game)
        {
            ABVAdditionalGameData gd = new ABVAdditionalGameData();
            List<string> specialBuildings = new List<string>();
            if (game.AllBuildings.Count > 7)
            {
                for (int i = 7; i < game.AllBuildings.Count; i++)
                {
                    specialBuildings.Add(game.AllBuildings.ElementAt(i).Key.ToString());
                }
            }
            gd.SelectedBuildings = specialBuildings;

            return gd;
        }

        public Dictionary<Guid, int> GetCurrentGamePosition(Game game)
        {
            return null;
        }

        public void SetCasualAiPlayers(Game game, List<Guid> Ais)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Scores both players first, so the end display gets current score details. The first
        /// player whose id differs from surrenderId then becomes the winner with rank 1, and the
        /// surrendering player gets rank 0. GamePhase is left unchanged; only MetaGameInfos marks
        /// the game as ended.
        /// </summary>
        public static void Surrender(Game game, Guid surrenderId, IABVMessageManager messageManager)
        {
            foreach (Player player in game.Players.Values)
            {
                CalculatePlayerScore(game, messageManager, new KeyValuePair<Guid, Player>(player.Id, player));
            }

            Player winner = game.Players.Values.FirstOrDefault(arg1 => arg1.Id != surrenderId);
            game.MetaGameInfos.WinnerId = winner.Id;
            game.MetaGameInfos.GameEnded = true;
            game.MetaGameInfos.GameEndDate = DateTime.UtcNow;
            // The rank dictionary is created on demand. Ranks are written by player id, so a later
            // ending overwrites entries rather than adding new ones.
            if (game.MetaGameInfos.PlayerIdRankDictionary == null)
            {
                game.MetaGameInfos.PlayerIdRankDictionary = new Dictionary<Guid, int>();
            }
            game.MetaGameInfos.PlayerIdRankDictionary[winner.Id] = 1;
            game.MetaGameInfos.PlayerIdRankDictionary[surrenderId] = 0;

            messageManager.DisplayEndGame(game.Players[game.PlayerOneID].ABVScoreDetail, game.Players[game.PlayerTwoID].ABVScoreDetail, game.Players[game.PlayerOneID].Score, game.Players[game.PlayerTwoID].Score, winner.Id, true, true);
        }

        /// <summary>
        /// Records a timeout result without scoring and without any message. The given winner gets
        /// rank 1 and the other player rank 0, while GamePhase keeps its current value.
        /// </summary>
        public static void EndGameBecauseOfDueTime(Game game, Guid winner, IABVMessageManager messageManager)
        {
            game.MetaGameInfos.GameEnded = true;
            game.MetaGameInfos.WinnerId = winner;

            Guid loser = game.Players.Values.FirstOrDefault(arg1 => arg1.Id != winner).Id;

            game.MetaGameInfos.GameEndDate = DateTime.UtcNow;
            if (game.MetaGameInfos.PlayerIdRankDictionary == null)
            {
                game.MetaGameInfos.PlayerIdRankDictionary = new Dictionary<Guid, int>();
            }
            game.MetaGameInfos.PlayerIdRankDictionary[winner] = 1;
            game.MetaGameInfos.PlayerIdRankDictionary[loser] = 0;
        }

        /// <summary>
        /// Runs the OnTurnActions of each player's buildings before a fill, for player one in
        /// BeforeFill1 and then for player two in BeforeFill2. Unlike the breeding steps, every
        /// action whose preconditions all pass is executed at once inside the loop rather than
        /// queued. When a player has no such action, the method advances itself. Otherwise it stays
        /// in that step, and EndAction moves it on later.
        /// </summary>
        public static void BeforeFillPhase(Game game, IABVMessageManager messageManager)
        {
            if (game.GamePhase != GamePhase.BeforeFill1 && game.GamePhase != GamePhase.BeforeFill2)
            {
                throw new Exception("Game is not in BeforeFill Phase but in: " + game.GamePhase);
            }

            if (game.GamePhase == GamePhase.BeforeFill1)
            {
                bool anyAction = false;
                game.CurrentPlayer = game.PlayerOneID;
                foreach (BuildingType buildingtype in game.Players[game.PlayerOneID].Farm.Buildings.Keys)
                {
                    foreach (IAction action in game.AllBuildings[buildingtype].OnTurnActions)
                    {
                        // An action runs only if every precondition holds, and the first failing
                        // one ends the check. The last argument to EvaluatePrecondition is true
                        // for player one here and false for player two below.
                        bool canexecute = true;
                        foreach (IPrecondition precondition in action.Preconditions)
                        {
                            if (!PreconditionController.EvaluatePrecondition(precondition, game, game.Players[game.PlayerOneID], true))
                            {
                                canexecute = false;
                                break;
                            }
                        }
                        if (!canexecute)
                        {
                            continue;
                        }
                        anyAction = true;
                        ActionController.CheckAndExecuteAction(action, game, game.Players[game.PlayerOneID], messageManager);
                    }
                }

                // No action fired, so nothing will call EndAction for this player. Advancing here
                // keeps the sequence going.
                if (!anyAction)
                {
                    game.GamePhase = GamePhase.BeforeFill2;
                    BeforeFillPhase(game, messageManager);
                }
            }
            else if (game.GamePhase == GamePhase.BeforeFill2)
            {
                bool anyAction = false;
                game.CurrentPlayer = game.PlayerTwoID;
                foreach (BuildingType buildingtype in game.Players[game.PlayerTwoID].Farm.Buildings.Keys)
                {
                    foreach (IAction action in game.AllBuildings[buildingtype].OnTurnActions)
                    {
                        bool canexecute = true;
                        foreach (IPrecondition precondition in action.Preconditions)
                        {
                            if (!PreconditionController.EvaluatePrecondition(precondition, game, game.Players[game.PlayerTwoID], false))
                            {
                                canexecute = false;
                                break;
                            }
                        }
                        if (!canexecute)
                        {
                            continue;
                        }

                        anyAction = true;
                        ActionController.CheckAndExecuteAction(action, game, game.Players[game.PlayerTwoID], messageManager);
                    }
                }
                // If player two had no action, the round's FillPhase starts directly from here.
                if (!anyAction)
                {
                    game.GamePhase = GamePhase.Fill;
                    FillPhase(game, messageManager);
                }
            }
        }

        /// <summary>
        /// Begins a round: it raises CurrentRound, refills every action field through
        /// ActionFieldController, resets each player's ActionsLeft to WorkerPerRound and gives the
        /// turn to StartPlayer in GamePhase.Work. Starting from -1, the first call sets round 0 and
        /// displays it as round 1.
        /// </summary>
        public static void FillPhase(Game game, IABVMessageManager messageManager)
        {
            if (game.GamePhase != GamePhase.Fill)
            {
                throw new Exception("Game is not in Fill Phase but in: " + game.GamePhase);
            }
            // Reset so that no player counts as the last one to place a worker in the new round.
            // SwapPlayer compares this value with CurrentPlayer.
            game.LastWorkerPlacedPlayer = Guid.Empty;
            game.CurrentRound++;
            messageManager.DisplayFillPhase(game.CurrentRound + 1);
            foreach (KeyValuePair<ActionFieldType, ActionField> keyValuePair in game.ActionFields)
            {
                ActionFieldController.DoFillPhase(keyValuePair.Value, game, messageManager);
            }
            // Every player gets the full WorkerPerRound again, whatever was left over from the
            // previous round.
            foreach (KeyValuePair<Guid, Player> keyValuePair in game.Players)
            {
                keyValuePair.Value.ActionsLeft = keyValuePair.Value.WorkerPerRound;
            }

            game.CurrentPlayer = game.StartPlayer;
            game.GamePhase = GamePhase.Work;
            messageManager.DisplayWorkPhase(game.CurrentPlayer, true);
        }

        /// <summary>
        /// Handles a worker placement. The game must be in Work, the caller must be CurrentPlayer,
        /// the field must be free, and the player must have actions left and no unfinished action.
        /// The field's OnUseAction list is then queued on the player's round description, and the
        /// first entry is executed at once while the rest stay in EnqueuedActions. A field with an
        /// empty OnUseAction list makes First throw.
        /// </summary>
        public static void PlaceWorker(Game game, ActionFieldType targetType, Guid requestingPlayer, IABVMessageManager messageManager)
        {
            if (game.GamePhase != GamePhase.Work)
            {
                throw new Exception("Game is not in Work Phase but in " + game.GamePhase);
            }
            if (game.CurrentPlayer != requestingPlayer)
            {
                throw new Exception("Wrong player!");
            }
            if (game.ActionFields[targetType].OccupiedBy != Guid.Empty)
            {
                throw new Exception("Actionfield already in use!");
            }

            Player player = game.Players[requestingPlayer];
            if (player.ActionsLeft == 0)
            {
                throw new Exception("Player has no more actions. Why has the new round not started?");
            }

            // A pending ActionToComplete blocks new placements until one of the CompleteAction
            // methods or EndAction resolves it.
            if (game.PlayerRoundDescriptions[requestingPlayer].ActionToComplete != null)
            {
                throw new Exception("Player has an action he should complete");
            }

            // Working marks that an action is in progress. EndAction treats Work and Working alike
            // and then calls SwapPlayer.
            game.GamePhase = GamePhase.Working;
            game.LastWorkerPlacedPlayer = requestingPlayer;
            // Clearing before ActiveActionField is set drops whatever the player's previous action
            // left in the round description.
            game.PlayerRoundDescriptions[requestingPlayer].Clear();
            game.PlayerRoundDescriptions[requestingPlayer].ActiveActionField = targetType;

            // The worker and the field are claimed before the first action runs. SwapPlayer later
            // reads ActionsLeft to choose who acts next.
            player.ActionsLeft--;
            ActionField field = game.ActionFields[targetType];
            field.OccupiedBy = requestingPlayer;

            foreach (IAction action in field.OnUseAction)
            {
                game.PlayerRoundDescriptions[requestingPlayer].EnqueuedActions.Add(action);
            }

            IAction firstaction = game.PlayerRoundDescriptions[requestingPlayer].EnqueuedActions.First();
            game.PlayerRoundDescriptions[requestingPlayer].EnqueuedActions.RemoveAt(0);

            ActionController.CheckAndExecuteAction(firstaction, game, player, messageManager);
            // With ParallelPlay the turn is passed right after the first action starts, instead of
            // waiting for EndAction.
            if (game.ParallelPlay)
            {
                SwapPlayer(game, requestingPlayer, messageManager);
            }
        }

        /// <summary>
        /// Runs one of the player's OptionalAction entries, chosen by LocaCode; the first match
        /// wins and an unknown code throws. Only CurrentPlayer is checked here, not the phase.
        /// </summary>
        public static void AdditionalAction(Game game, Guid requestingPlayer, string actionType, IABVMessageManager messageManager)
        {
            if (game.CurrentPlayer != requestingPlayer)
            {
                throw new Exception("Wrong player!");
            }

            OptionalAction action = null;
            Player player = game.Players[requestingPlayer];

            foreach (OptionalAction additionalAction in player.AdditionalActions)
            {
                if (additionalAction.LocaCode == actionType)
                {
                    action = additionalAction;
                    break;
                }
            }

            if (action == null)
            {
                throw new Exception("Player doesn't have the action: " + actionType);
            }

            ActionController.CheckAndExecuteAction(action, game, player, messageManager);
        }

        /// <summary>
        /// Decides who acts next. If CurrentPlayer did not place the last worker, that same player
        /// returns to Work. Otherwise the turn passes to the other player, unless that player still
        /// has an ActionToComplete, in which case nothing changes. When the other player has no
        /// actions left, the turn returns to the requesting player if they have any; when both are
        /// at zero, the round moves on to ReturnPhase.
        /// </summary>
        public static void SwapPlayer(Game game, Guid requestingPlayer, IABVMessageManager messageManager)
        {
            if (game.CurrentPlayer != game.LastWorkerPlacedPlayer)
            {
                game.GamePhase = GamePhase.Work;
                messageManager.DisplayWorkPhase(game.CurrentPlayer, false);
                return;
            }
            // Picks the first player whose id differs from CurrentPlayer, which with two players
            // is the opponent.
            Guid otherId = game.Players.Values.Select(p => p.Id).First(guid => guid != game.CurrentPlayer);

            // The opponent must finish a pending action first, so GamePhase and CurrentPlayer stay
            // exactly as they are.
            if (game.PlayerRoundDescriptions[otherId].ActionToComplete != null)
            {
                return;
            }

            game.CurrentPlayer = otherId;
            game.MetaGameInfos.NextTurnDueTime = DateTime.UtcNow + game.MetaGameInfos.TimeForTurn;

            // For example, if the opponent has 0 actions and the requester has 1, the requester
            // plays again. If both are at 0, the work phase ends.
            if (game.Players[game.CurrentPlayer].ActionsLeft == 0)
            {
                if (game.Players[requestingPlayer].ActionsLeft > 0)
                {
                    game.CurrentPlayer = requestingPlayer;
                    game.GamePhase = GamePhase.Work;
                    messageManager.DisplayWorkPhase(game.CurrentPlayer, true);
                }
                else
                {
                    game.GamePhase = GamePhase.Return;
                    ReturnPhase(game, messageManager);
                }
            }
            else
            {
                game.GamePhase = GamePhase.Work;
                messageManager.DisplayWorkPhase(game.CurrentPlayer, true);
            }
        }

        /// <summary>
        /// Closes the player's current step. Unless PreventAnimalLoss is set, animals this player
        /// holds beyond the placed count are dropped first, and then the round description is
        /// cleared. The phase then decides what follows: Work and Working pass the turn through
        /// SwapPlayer, each pre-breeding and pre-fill step moves to the next one, and breeding and
        /// after-breeding steps go to EndTurn.
        /// </summary>
        public static void EndAction(Game game, Guid requestingPlayer, IABVMessageManager messageManager)
        {
            if (!game.PlayerRoundDescriptions[requestingPlayer].PreventAnimalLoss)
            {
                // The id is passed as a string because CheckAnimalLoss filters by a parsed string;
                // leaving it null there would check every player.
                CheckAnimalLoss(game, messageManager, requestingPlayer.ToString());
            }
            game.PlayerRoundDescriptions[requestingPlayer].Clear();

            if (game.GamePhase == GamePhase.Work || game.GamePhase == GamePhase.Working)
            {
                SwapPlayer(game, requestingPlayer, messageManager);
            }

            else if (game.GamePhase == GamePhase.BeforeFirstBreeding1)
            {
                // The pre-breeding steps run in the order BeforeFirstBreeding1,
                // BeforeFirstBreeding2, BeforeSecondBreeding1, BeforeSecondBreeding2, then Breed1.
                // The Extra variants further down follow the same pattern for a single player.
                game.GamePhase = GamePhase.BeforeFirstBreeding2;
                BeforeBreedingPhase(game, messageManager);
            }
            else if (game.GamePhase == GamePhase.BeforeFirstBreeding2)
            {
                game.GamePhase = GamePhase.BeforeSecondBreeding1;
                BeforeSecondBreedingPhase(game, messageManager);
            }
            else if (game.GamePhase == GamePhase.BeforeSecondBreeding1)
            {
                game.GamePhase = GamePhase.BeforeSecondBreeding2;
                BeforeSecondBreedingPhase(game, messageManager);
            }
            else if (game.GamePhase == GamePhase.BeforeSecondBreeding2)
            {
                game.GamePhase = GamePhase.Breed1;
                BreedingPhase(game, messageManager);
            }
            else if (game.GamePhase == GamePhase.Breed1)
            {
                // Breed1, Breed2 and the after-breeding steps all end in EndTurn. EndTurn itself
                // checks the phase and whether this player has already asked to end.
                EndTurn(game, requestingPlayer, messageManager);
            }
            else if (game.GamePhase == GamePhase.Breed2)
            {
                EndTurn(game, requestingPlayer, messageManager);
            }
            else if (game.GamePhase == GamePhase.AfterBreeding || game.GamePhase == GamePhase.ExtraAfterBreeding)
            {
                EndTurn(game, requestingPlayer, messageManager);
            }
            else if (game.GamePhase == GamePhase.BeforeFill1)
            {
                // The BeforeFill steps close the same way BeforeFillPhase advances them when no
                // action fires.
                game.GamePhase = GamePhase.BeforeFill2;
                BeforeFillPhase(game, messageManager);
            }
            else if (game.GamePhase == GamePhase.BeforeFill2)
            {
                game.GamePhase = GamePhase.Fill;
                FillPhase(game, messageManager);
            }
            else if (game.GamePhase == GamePhase.ExtraBeforeFirstBreeding)
            {
                // The Extra steps run the pre-breeding and breeding sequence again, only for the
                // player holding the turn, and end in ExtraBreed.
                game.GamePhase = GamePhase.ExtraBeforeSecondBreeding;
                BeforeSecondBreedingPhase(game, messageManager);
            }
            else if (game.GamePhase == GamePhase.ExtraBeforeSecondBreeding)
            {
                game.GamePhase = GamePhase.ExtraBreed;
                BreedingPhase(game, messageManager);
            }
            else if (game.GamePhase == GamePhase.ExtraBreed)
            {
                EndTurn(game, requestingPlayer, messageManager);
            }
        }

        /// <summary>
        /// Ends the work phase. Each action field gets DoReturnPhase, the display is told, and the
        /// game goes straight into the first pre-breeding step. Only SwapPlayer calls this, after
        /// setting GamePhase.Return.
        /// </summary>
        private static void ReturnPhase(Game game, IABVMessageManager messageManager)
        {
            if (game.GamePhase != GamePhase.Return)
            {
                throw new Exception("Game is not in Return Phase but in " + game.GamePhase);
            }

            foreach (KeyValuePair<ActionFieldType, ActionField> keyValuePair in game.ActionFields)
            {
                ActionFieldController.DoReturnPhase(keyValuePair.Value);
            }
            messageManager.DisplayReturnPhase();
            game.GamePhase = GamePhase.BeforeFirstBreeding1;
            BeforeBreedingPhase(game, messageManager);
        }

        /// <summary>
        /// Queues the BeforeReproduction1Actions of every building type the player owns and
        /// executes the first queued action, leaving the rest in EnqueuedActions. A player without
        /// such actions is skipped by moving to the next step, so BeforeFirstBreeding1 with none
        /// leads to BeforeFirstBreeding2 and from there to BeforeSecondBreeding1. The Extra variant
        /// uses CurrentPlayer instead of a fixed player.
        /// </summary>
        public static void BeforeBreedingPhase(Game game, IABVMessageManager messageManager)
        {
            if (game.GamePhase != GamePhase.BeforeFirstBreeding1
                && game.GamePhase != GamePhase.BeforeFirstBreeding2
                && game.GamePhase != GamePhase.ExtraBeforeFirstBreeding)
            {
                throw new Exception("Game is not in Breed Phase but in " + game.GamePhase);
            }

            // Emptying EndTurnRequest here means the coming after-breeding round starts with no
            // end requests recorded.
            game.EndTurnRequest.Clear();

            if (game.GamePhase == GamePhase.BeforeFirstBreeding1)
            {
                bool executingAction = false;
                game.CurrentPlayer = game.PlayerOneID;

                foreach (BuildingType buildingtype in game.Players[game.PlayerOneID].Farm.Buildings.Keys)
                {
                    // Actions come from the shared Building in AllBuildings, not from the farm
                    // entry. Each owned building type therefore queues its list once, whatever
                    // count Farm.Buildings stores for it.
                    Building building = game.AllBuildings[buildingtype];
                    foreach (IAction action in building.BeforeReproduction1Actions)
                    {
                        executingAction = true;
                        game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.Add(action);
                    }
                }

                if (!executingAction)
                {
                    game.GamePhase = GamePhase.BeforeFirstBreeding2;
                    BeforeBreedingPhase(game, messageManager);
                }
                else
                {
                    // Taking index 0 and then removing it treats EnqueuedActions as a queue, in
                    // the order the buildings were enumerated.
                    IAction execaction = game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions[0];
                    game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.RemoveAt(0);

                    ActionController.CheckAndExecuteAction(execaction, game, game.Players[game.PlayerOneID], messageManager);
                }
            }
            else if (game.GamePhase == GamePhase.BeforeFirstBreeding2)
            {
                bool executingAction = false;
                game.CurrentPlayer = game.PlayerTwoID;

                foreach (BuildingType buildingtype in game.Players[game.PlayerTwoID].Farm.Buildings.Keys)
                {
                    Building building = game.AllBuildings[buildingtype];
                    foreach (IAction action in building.BeforeReproduction1Actions)
                    {
                        executingAction = true;
                        game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.Add(action);
                    }
                }

                if (!executingAction)
                {
                    game.GamePhase = GamePhase.BeforeSecondBreeding1;
                    BeforeSecondBreedingPhase(game, messageManager);
                }
                else
                {
                    IAction execaction = game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions[0];
                    game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.RemoveAt(0);

                    ActionController.CheckAndExecuteAction(execaction, game, game.Players[game.PlayerTwoID], messageManager);
                }
            }
            else if (game.GamePhase == GamePhase.ExtraBeforeFirstBreeding)
            {
                // CurrentPlayer is not set here, so the Extra step continues for whoever holds the
                // turn when it is entered.
                bool executingAction = false;

                foreach (BuildingType buildingtype in game.Players[game.CurrentPlayer].Farm.Buildings.Keys)
                {
                    Building building = game.AllBuildings[buildingtype];
                    foreach (IAction action in building.BeforeReproduction1Actions)
                    {
                        executingAction = true;
                        game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.Add(action);
                    }
                }

                if (!executingAction)
                {
                    game.GamePhase = GamePhase.ExtraBeforeSecondBreeding;
                    BeforeSecondBreedingPhase(game, messageManager);
                }
                else
                {
                    IAction execaction = game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions[0];
                    game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.RemoveAt(0);

                    ActionController.CheckAndExecuteAction(execaction, game, game.Players[game.CurrentPlayer], messageManager);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as BeforeBreedingPhase but uses BeforeReproduction2Actions.
        /// After player two, or after the Extra step, a player without actions leads straight into
        /// breeding.
        /// </summary>
        private static void BeforeSecondBreedingPhase(Game game, IABVMessageManager messageManager)
        {
            if (game.GamePhase != GamePhase.BeforeSecondBreeding1
                && game.GamePhase != GamePhase.BeforeSecondBreeding2
                && game.GamePhase != GamePhase.ExtraBeforeSecondBreeding)
            {
                throw new Exception("Game is not in Breed Phase but in " + game.GamePhase);
            }

            game.EndTurnRequest.Clear();

            if (game.GamePhase == GamePhase.BeforeSecondBreeding1)
            {
                bool executingAction = false;
                game.CurrentPlayer = game.PlayerOneID;

                foreach (BuildingType buildingtype in game.Players[game.PlayerOneID].Farm.Buildings.Keys)
                {
                    Building building = game.AllBuildings[buildingtype];
                    foreach (IAction action in building.BeforeReproduction2Actions)
                    {
                        executingAction = true;
                        game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.Add(action);
                    }
                }

                if (!executingAction)
                {
                    game.GamePhase = GamePhase.BeforeSecondBreeding2;
                    BeforeSecondBreedingPhase(game, messageManager);
                }
                else
                {
                    IAction execaction = game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions[0];
                    game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.RemoveAt(0);

                    ActionController.CheckAndExecuteAction(execaction, game, game.Players[game.PlayerOneID], messageManager);
                }
            }
            else if (game.GamePhase == GamePhase.BeforeSecondBreeding2)
            {
                bool executingAction = false;
                game.CurrentPlayer = game.PlayerTwoID;

                foreach (BuildingType buildingtype in game.Players[game.PlayerTwoID].Farm.Buildings.Keys)
                {
                    Building building = game.AllBuildings[buildingtype];
                    foreach (IAction action in building.BeforeReproduction2Actions)
                    {
                        executingAction = true;
                        game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.Add(action);
                    }
                }
                if (!executingAction)
                {
                    game.GamePhase = GamePhase.Breed1;
                    BreedingPhase(game, messageManager);
                }
                else
                {
                    IAction execaction = game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions[0];
                    game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.RemoveAt(0);

                    ActionController.CheckAndExecuteAction(execaction, game, game.Players[game.PlayerTwoID], messageManager);
                }
            }
            else if (game.GamePhase == GamePhase.ExtraBeforeSecondBreeding)
            {
                bool executingAction = false;

                foreach (BuildingType buildingtype in game.Players[game.CurrentPlayer].Farm.Buildings.Keys)
                {
                    Building building = game.AllBuildings[buildingtype];
                    foreach (IAction action in building.BeforeReproduction2Actions)
                    {
                        executingAction = true;
                        game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.Add(action);
                    }
                }
                if (!executingAction)
                {
                    game.GamePhase = GamePhase.ExtraBreed;
                    BreedingPhase(game, messageManager);
                }
                else
                {
                    IAction execaction = game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions[0];
                    game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.RemoveAt(0);

                    ActionController.CheckAndExecuteAction(execaction, game, game.Players[game.CurrentPlayer], messageManager);
                }
            }
        }

        /// <summary>
        /// Breeds for one player: every animal type whose count is at least MinAnimalToReproduce
        /// gains exactly one animal. For example, with MinAnimalToReproduce 2, 3 sheep become 4 and
        /// 1 pig stays 1. Breed1 and Breed2 set CurrentPlayer to player one or player two, while
        /// ExtraBreed keeps the current holder. If nothing is left unplaced after automatic
        /// placement, EndTurn runs immediately; otherwise the player gets controls.
        /// </summary>
        private static void BreedingPhase(Game game, IABVMessageManager messageManager)
        {
            if (game.GamePhase != GamePhase.Breed1
                && game.GamePhase != GamePhase.Breed2
                && game.GamePhase != GamePhase.ExtraBreed)
            {
                throw new Exception("Game is not in Breed Phase but in " + game.GamePhase);
            }

            if (game.GamePhase == GamePhase.Breed1)
            {
                game.CurrentPlayer = game.PlayerOneID;

                Dictionary<AnimalType, int> bred = new Dictionary<AnimalType, int>();
                // The keys are copied into a list so the loop can write new counts into the
                // Animals dictionary without enumerating it at the same time.
                List<AnimalType> animals = new List<AnimalType>(game.Players[game.PlayerOneID].Farm.RessourcePool.Animals.Keys);

                foreach (AnimalType animalType in animals)
                {
                    if (game.Players[game.PlayerOneID].Farm.RessourcePool.Animals[animalType] <
                        game.Players[game.PlayerOneID].MinAnimalToReproduce)
                    {
                        continue;
                    }

                    game.Players[game.PlayerOneID].Farm.RessourcePool.Animals[animalType]++;
                    bred[animalType] = 1;
                }
                // Computed before automatic placement. DisplayBreeding only receives whether any
                // animals would stay unplaced.
                Dictionary<AnimalType, int> debugresult = PlayerController.GetPotentialUnplaced(game, game.Players[game.PlayerOneID]);
                if (bred.Count > 0)
                {
                    // Statistics and the breeding message are produced only when at least one type
                    // has bred.
                    game.Players[game.PlayerOneID].Stats.BreedAnimals(bred);
                    messageManager.DisplayBreeding(bred, game.PlayerOneID, debugresult.Count > 0);
                }

                PlayerController.PlaceAllPossible(game, game.Players[game.PlayerOneID], messageManager);

                // If animals remain unplaced, the step waits. EndAction then runs CheckAnimalLoss
                // for the player, unless prevented, and continues to EndTurn.
                Dictionary<AnimalType, int> unplaced = PlayerController.GetUnplacedAnimals(game.Players[game.PlayerOneID]);
                if (unplaced.Count == 0)
                {
                    EndTurn(game, game.CurrentPlayer, messageManager);
                }
                else
                {
                    messageManager.DisplayPlayerControls(game.CurrentPlayer);
                }
            }
            else if (game.GamePhase == GamePhase.Breed2)
            {
                game.CurrentPlayer = game.PlayerTwoID;

                Dictionary<AnimalType, int> bred = new Dictionary<AnimalType, int>();
                List<AnimalType> animals = new List<AnimalType>(game.Players[game.PlayerTwoID].Farm.RessourcePool.Animals.Keys);

                foreach (AnimalType animalType in animals)
                {
                    if (game.Players[game.PlayerTwoID].Farm.RessourcePool.Animals[animalType] <
                        game.Players[game.PlayerTwoID].MinAnimalToReproduce)
                    {
                        continue;
                    }

                    game.Players[game.PlayerTwoID].Farm.RessourcePool.Animals[animalType]++;
                    bred[animalType] = 1;
                }

                Dictionary<AnimalType, int> debugResult = PlayerController.GetPotentialUnplaced(game, game.Players[game.PlayerTwoID]);

                if (bred.Count > 0)
                {
                    game.Players[game.PlayerTwoID].Stats.BreedAnimals(bred);
                    messageManager.DisplayBreeding(bred, game.PlayerTwoID, debugResult.Count > 0);
                }

                PlayerController.PlaceAllPossible(game, game.Players[game.PlayerTwoID], messageManager);

                Dictionary<AnimalType, int> unplaced = PlayerController.GetUnplacedAnimals(game.Players[game.PlayerTwoID]);
                if (unplaced.Count == 0)
                {
                    EndTurn(game, game.CurrentPlayer, messageManager);
                }
                else
                {
                    messageManager.DisplayPlayerControls(game.CurrentPlayer);
                }
            }
            else if (game.GamePhase == GamePhase.ExtraBreed)
            {
                // ExtraBreed breeds for the player who currently holds the turn, using the same
                // rule as the fixed-player branches above.
                Dictionary<AnimalType, int> bred = new Dictionary<AnimalType, int>();
                List<AnimalType> animals = new List<AnimalType>(game.Players[game.CurrentPlayer].Farm.RessourcePool.Animals.Keys);

                foreach (AnimalType animalType in animals)
                {
                    if (game.Players[game.CurrentPlayer].Farm.RessourcePool.Animals[animalType] <
                        game.Players[game.CurrentPlayer].MinAnimalToReproduce)
                    {
                        continue;
                    }

                    game.Players[game.CurrentPlayer].Farm.RessourcePool.Animals[animalType]++;
                    bred[animalType] = 1;
                }

                Dictionary<AnimalType, int> debugResult = PlayerController.GetPotentialUnplaced(game, game.Players[game.CurrentPlayer]);

                if (bred.Count > 0)
                {
                    game.Players[game.CurrentPlayer].Stats.BreedAnimals(bred);
                    messageManager.DisplayBreeding(bred, game.CurrentPlayer, debugResult.Count > 0);
                }

                PlayerController.PlaceAllPossible(game, game.Players[game.CurrentPlayer], messageManager);

                Dictionary<AnimalType, int> unplaced = PlayerController.GetUnplacedAnimals(game.Players[game.CurrentPlayer]);
                if (unplaced.Count == 0)
                {
                    EndTurn(game, game.CurrentPlayer, messageManager);
                }
                else
                {
                    messageManager.DisplayPlayerControls(game.CurrentPlayer);
                }
            }
        }

        /// <summary>
        /// Runs the after-breeding part of a round and returns true only when the game ends in this
        /// call. In Breed1, Breed2 or ExtraBreed, it queues the player's AfterReproductionActions
        /// and executes the first one; if there are none, it calls itself again in the
        /// after-breeding phase. In that phase the player is added to EndTurnRequest, and the first
        /// request starts Breed2 while the second closes the round. Any other phase returns false
        /// without changing anything.
        /// </summary>
        public static bool EndTurn(Game game, Guid requestingPlayer, IABVMessageManager messageManager)
        {
            if (game.GamePhase != GamePhase.Breed1 &&
                game.GamePhase != GamePhase.Breed2 &&
                game.GamePhase != GamePhase.AfterBreeding &&
                game.GamePhase != GamePhase.ExtraBreed &&
                game.GamePhase != GamePhase.ExtraAfterBreeding)
            {
                return false;
            }

            // A player who has already asked to end is ignored, except during ExtraBreed.
            if (game.EndTurnRequest.Contains(requestingPlayer) && game.GamePhase != GamePhase.ExtraBreed)
            {
                return false;
            }

            if (game.GamePhase == GamePhase.Breed1)
            {
                game.GamePhase = GamePhase.AfterBreeding;

                bool executingAction = false;
                game.CurrentPlayer = game.PlayerOneID;

                foreach (BuildingType buildingtype in game.Players[game.PlayerOneID].Farm.Buildings.Keys)
                {
                    Building building = game.AllBuildings[buildingtype];
                    foreach (IAction action in building.AfterReproductionActions)
                    {
                        // An AdditionalReproduction action is not queued. It is kept on the game
                        // together with the owning player's id and checked once the round closes.
                        if (action.ActionType == ActionType.AdditionalReproduction)
                        {
                            game.ExtraBreedAction = (AdditionalReproductionAction)action;
                            game.ExtraBreedAction.PlayerId = game.CurrentPlayer;
                            continue;
                        }
                        executingAction = true;
                        game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.Add(action);
                    }
                }

                if (!executingAction)
                {
                    // With nothing queued, the nested call lands in AfterBreeding and records the
                    // end request for requestingPlayer.
                    EndTurn(game, requestingPlayer, messageManager);
                }
                else
                {
                    IAction execaction = game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions[0];
                    game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.RemoveAt(0);

                    ActionController.CheckAndExecuteAction(execaction, game, game.Players[game.PlayerOneID], messageManager);
                }
                // The nested call's result is discarded, so this path returns false even when the
                // nested calls reach EndGame.
                return false;
            }
            if (game.GamePhase == GamePhase.Breed2)
            {
                game.GamePhase = GamePhase.AfterBreeding;

                bool executingAction = false;
                game.CurrentPlayer = game.PlayerTwoID;

                foreach (BuildingType buildingtype in game.Players[game.PlayerTwoID].Farm.Buildings.Keys)
                {
                    Building building = game.AllBuildings[buildingtype];
                    foreach (IAction action in building.AfterReproductionActions)
                    {
                        if (action.ActionType == ActionType.AdditionalReproduction)
                        {
                            game.ExtraBreedAction = (AdditionalReproductionAction)action;
                            game.ExtraBreedAction.PlayerId = game.CurrentPlayer;
                            continue;
                        }
                        executingAction = true;
                        game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.Add(action);

                    }
                }
                if (!executingAction)
                {
                    EndTurn(game, requestingPlayer, messageManager);
                }
                else
                {
                    IAction execaction = game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions[0];
                    game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.RemoveAt(0);

                    ActionController.CheckAndExecuteAction(execaction, game, game.Players[game.PlayerTwoID], messageManager);
                }

                return false;
            }
            // ExtraBreed skips AdditionalReproduction entirely, and the round-end check below
            // excludes ExtraAfterBreeding, so the extra breeding runs at most once per round
            // close.
            if (game.GamePhase == GamePhase.ExtraBreed)
            {
                game.GamePhase = GamePhase.ExtraAfterBreeding;
                bool executingAction = false;

                foreach (BuildingType buildingtype in game.Players[game.CurrentPlayer].Farm.Buildings.Keys)
                {
                    Building building = game.AllBuildings[buildingtype];

                    foreach (IAction action in building.AfterReproductionActions)
                    {
                        if (action.ActionType == ActionType.AdditionalReproduction)
                        {
                            continue;
                        }
                        executingAction = true;

                        game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.Add(action);
                    }
                }

                if (!executingAction)
                {
                    EndTurn(game, requestingPlayer, messageManager);
                }
                else
                {
                    IAction execaction = game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions[0];
                    game.PlayerRoundDescriptions[game.CurrentPlayer].EnqueuedActions.RemoveAt(0);

                    ActionController.CheckAndExecuteAction(execaction, game, game.Players[game.CurrentPlayer], messageManager);
                }
                return false;
            }
            // Two normal requests, or any request during ExtraAfterBreeding, lead to the round
            // end.
            game.EndTurnRequest.Add(requestingPlayer);
            messageManager.DisplayEndTurnReady(requestingPlayer);
            // For example, player one ends in AfterBreeding, the count is 1, and Breed2 starts for
            // player two. When player two ends, the count reaches 2 and the round closes.
            if (game.EndTurnRequest.Count < 2 && game.GamePhase != GamePhase.ExtraAfterBreeding)
            {
                game.GamePhase = GamePhase.Breed2;
                BreedingPhase(game, messageManager);
            }
            else
            {
                // Every player loses animals they could not place before anything else in the
                // round close happens.
                CheckAnimalLoss(game, messageManager);

                // The stored extra breeding runs only when its first precondition holds for its
                // owner, and never from ExtraAfterBreeding. Returning early defers the round end
                // until the extra sequence comes back through EndTurn.
                if (game.ExtraBreedAction != null && PreconditionController.EvaluatePrecondition(game.ExtraBreedAction.Preconditions[0], game, game.Players[game.ExtraBreedAction.PlayerId], true) && game.GamePhase != GamePhase.ExtraAfterBreeding)
                {
                    ActionController.CheckAndExecuteAction(game.ExtraBreedAction, game, game.Players[game.ExtraBreedAction.PlayerId], messageManager);
                    return false;
                }

                messageManager.DisplayTurnEnded();
                // CurrentRound runs from 0 to FinalRoundIndex. Below the final index, the next
                // round starts with the pre-fill steps; at the final index, the game ends and true
                // is returned.
                if (game.CurrentRound < game.FinalRoundIndex)
                {
                    game.GamePhase = GamePhase.BeforeFill1;
                    BeforeFillPhase(game, messageManager);
                    return false;
                }
                EndGame(game, messageManager);
                return true;

            }

            return false;
        }

        /// <summary>
        /// Drops every animal a player holds beyond the number placed on the farm, for one player
        /// when playeridstring is given or for all players otherwise. For example, 5 sheep in the
        /// pool with 3 placed loses 2 and sets the pool to 3. PlacedAnimals needs an entry for each
        /// type in the pool, because it is indexed directly.
        /// </summary>
        private static void CheckAnimalLoss(Game game, IABVMessageManager messageManager, string playeridstring = null)
        {
            foreach (KeyValuePair<Guid, Player> player in game.Players)
            {
                if (playeridstring != null)
                {
                    Guid playerid = new Guid(playeridstring);
                    if (player.Value.Id != playerid)
                    {
                        continue;
                    }
                }
                Dictionary<AnimalType, int> lost = new Dictionary<AnimalType, int>();

                List<AnimalType> animals = new List<AnimalType>(player.Value.Farm.RessourcePool.Animals.Keys);

                foreach (AnimalType animaltype in animals)
                {
                    int animalingame = player.Value.Farm.RessourcePool.Animals[animaltype];
                    if (animalingame > player.Value.Farm.PlacedAnimals[animaltype])
                    {
                        lost[animaltype] = animalingame - player.Value.Farm.PlacedAnimals[animaltype];
                        player.Value.Farm.RessourcePool.Animals[animaltype] = player.Value.Farm.PlacedAnimals[animaltype];
                    }
                }

                if (lost.Count > 0)
                {
                    messageManager.DisplayLostAnimals(lost, player.Key);
                }
            }
        }

        /// <summary>
        /// Scores both players and picks the higher score as winner. On equal scores player two
        /// wins, because only a strictly greater score selects player one. The winner gets rank 1,
        /// the other player gets rank 0, and the display receives both score details.
        /// </summary>
        private static void EndGame(Game game, IABVMessageManager messageManager)
        {
            game.GamePhase = GamePhase.End;
            game.MetaGameInfos.GameEnded = true;
            
            foreach (KeyValuePair<Guid, Player> player in game.Players)
            {
                CalculatePlayerScore(game, messageManager, player);
            }

            Guid winnerid = Guid.Empty;
            if (game.Players[game.PlayerOneID].Score > game.Players[game.PlayerTwoID].Score)
            {
                winnerid = game.PlayerOneID;
            }
            else
            {
                winnerid = game.PlayerTwoID;
            }
            game.MetaGameInfos.WinnerId = winnerid;
            Guid loserId = game.Players.Values.Select(player => player.Id).First(id => id != winnerid);
            if (game.MetaGameInfos.PlayerIdRankDictionary == null)
            {
                game.MetaGameInfos.PlayerIdRankDictionary = new Dictionary<Guid, int>();
            }
            game.MetaGameInfos.PlayerIdRankDictionary[winnerid] = 1;
            game.MetaGameInfos.PlayerIdRankDictionary[loserId] = 0;
            
            
            messageManager.DisplayEndGame(game.Players[game.PlayerOneID].ABVScoreDetail, game.Players[game.PlayerTwoID].ABVScoreDetail, game.Players[game.PlayerOneID].Score, game.Players[game.PlayerTwoID].Score, winnerid, true, false);
        }

        /// <summary>
        /// Rebuilds a player's ABVScoreDetail and Score from placed animal counts, a bonus per
        /// animal type, 4 points per fully used column, the buildings' ScoreActions and ScoreValue,
        /// and the Stall and Stallung values per built copy. Score is the sum of BuildingScore,
        /// FarmFieldsFullScore and all count and bonus entries. Only placed animals count, not
        /// those still in the pool.
        /// </summary>
        public static void CalculatePlayerScore(Game game, IABVMessageManager messageManager, KeyValuePair<Guid, Player> player)
        {
            Farm farm = player.Value.Farm;
            // Surrender and EndGame both call this, so the detail is cleared before it is
            // refilled.
            player.Value.ABVScoreDetail.Clear();
            foreach (KeyValuePair<AnimalType, int> animal in player.Value.Farm.PlacedAnimals)
            {
                if (!player.Value.ABVScoreDetail.AnimalCountScores.ContainsKey(animal.Key))
                    player.Value.ABVScoreDetail.AnimalCountScores[animal.Key] = 0;

                player.Value.ABVScoreDetail.AnimalCountScores[animal.Key] += animal.Value;

                if (!player.Value.ABVScoreDetail.AnimalBonusScores.ContainsKey(animal.Key))
                    player.Value.ABVScoreDetail.AnimalBonusScores[animal.Key] = 0;
                // Any type with fewer than 4 placed animals, including 0, costs 3 points. A type
                // with 4 or more starts at 0 and may rise according to the table below.
                if (animal.Value < 4)
                {
                    player.Value.ABVScoreDetail.AnimalBonusScores[animal.Key] = -3;
                }
                else
                {
                    switch (animal.Key)
                    {
                        // Sheep: 8 to 10 give 1, 11 or 12 give 2, and from 13 on the bonus is
                        // count minus 10, so 13 sheep give 3 and 15 give 5.
                        case AnimalType.Sheep:



                            if (animal.Value > 7 && animal.Value < 11)
                            {
                                player.Value.ABVScoreDetail.AnimalBonusScores[animal.Key] = 1;
                            }
                            else if (animal.Value > 10 && animal.Value < 13)
                            {
                                player.Value.ABVScoreDetail.AnimalBonusScores[animal.Key] = 2;
                            }
                            else if (animal.Value > 12)
                            {
                                player.Value.ABVScoreDetail.AnimalBonusScores[animal.Key] = animal.Value - 10;
                            }

                            break;
                        // Pig: 7 or 8 give 1, 9 or 10 give 2, and from 11 on the bonus is count
                        // minus 8, so 11 pigs give 3.
                        case AnimalType.Pig:

                            if (animal.Value > 6 && animal.Value < 9)
                            {
                                player.Value.ABVScoreDetail.AnimalBonusScores[animal.Key] = 1;
                            }
                            else if (animal.Value > 8 && animal.Value < 11)
                            {
                                player.Value.ABVScoreDetail.AnimalBonusScores[animal.Key] = 2;
                            }
                            else if (animal.Value > 10)
                            {
                                player.Value.ABVScoreDetail.AnimalBonusScores[animal.Key] = animal.Value - 8;

                            }

                            break;
                        // Cow: 6 or 7 give 1, 8 or 9 give 2, and from 10 on the bonus is count
                        // minus 7, so 10 cows give 3.
                        case AnimalType.Cow:

                            if (animal.Value > 5 && animal.Value < 8)
                            {
                                player.Value.ABVScoreDetail.AnimalBonusScores[animal.Key] = 1;
                            }
                            else if (animal.Value > 7 && animal.Value < 10)
                            {
                                player.Value.ABVScoreDetail.AnimalBonusScores[animal.Key] = 2;
                            }
                            else if (animal.Value > 9)
                            {
                                player.Value.ABVScoreDetail.AnimalBonusScores[animal.Key] = animal.Value - 7;
                            }
                            break;
                        // Horse: 5 or 6 give 1, 7 or 8 give 2, and from 9 on the bonus is count
                        // minus 6, so 9 horses give 3.
                        case AnimalType.Horse:

                            if (animal.Value > 4 && animal.Value < 7)
                            {
                                player.Value.ABVScoreDetail.AnimalBonusScores[animal.Key] = 1;
                            }
                            else if (animal.Value > 6 && animal.Value < 9)
                            {
                                player.Value.ABVScoreDetail.AnimalBonusScores[animal.Key] = 2;
                            }
                            else if (animal.Value > 8)
                            {
                                player.Value.ABVScoreDetail.AnimalBonusScores[animal.Key] = animal.Value - 6;
                            }
                            break;
                    }
                }
            }

            // Walks the top row from LastTopLeftField to the right until the field with
            // LastTopRightFieldId has been handled. For each top field that is not a StartField,
            // it looks two fields down. If all three fields hold a building, a pasture or a
            // FutterTrog, the column adds 4 points.
            FarmField current = player.Value.Farm.LastTopLeftField();
            bool last = false;
            while (!last)
            {
                // last is set before moving, so the right-most field is still evaluated and the
                // loop stops after it.
                last = (current.Id == player.Value.Farm.LastTopRightFieldId);
                if (!current.StartField)
                {
                    // Neighbours are reached through shared borders: a field's border id in a
                    // direction leads to a FarmFieldBorder, and GetOtherFarmField returns the
                    // field on the far side.
                    FarmField fieldDown = farm.FarmFieldBorders[current.FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(current, farm.FarmFields);

                    FarmField fieldDownDown = farm.FarmFieldBorders[fieldDown.FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(fieldDown, farm.FarmFields);
                    if ((current.Building != BuildingType.None || current.PastureId != -1 || current.FutterTrog) && (fieldDown.Building != BuildingType.None || fieldDown.PastureId != -1 || fieldDown.FutterTrog) &&
                        (fieldDownDown.Building != BuildingType.None || fieldDownDown.PastureId != -1 || fieldDownDown.FutterTrog))
                    {
                        player.Value.ABVScoreDetail.FarmFieldsFullScore += 4;
                    }
                }
                current = farm.FarmFieldBorders[current.FarmFieldBorders[BorderDirection.Right]].GetOtherFarmField(current, farm.FarmFields);
            }
            // CheckScore is a static flag on ActionController that is true only while ScoreActions
            // run, which is why it is set back to false right after the loop.
            ActionController.CheckScore = true;

            foreach (KeyValuePair<BuildingType, int> keyValuePair in player.Value.Farm.Buildings)
            {
                foreach (IAction action in game.AllBuildings[keyValuePair.Key].ScoreActions)
                {
                    ActionController.CheckAndExecuteAction(action, game, player.Value, messageManager);
                }
                // Each owned building type adds its ScoreValue once, whatever number
                // Farm.Buildings stores for it.
                player.Value.ABVScoreDetail.BuildingScore += game.AllBuildings[keyValuePair.Key].ScoreValue;
            }
            ActionController.CheckScore = false;

            // Stall and Stallung count per built copy. For example, 2 Stall built with a
            // ScoreValue of 1 add 2.
            player.Value.ABVScoreDetail.BuildingScore += player.Value.Farm.StallBuilt * game.AllBuildings[BuildingType.Stall].ScoreValue;
            player.Value.ABVScoreDetail.BuildingScore += player.Value.Farm.StallungenBuilt * game.AllBuildings[BuildingType.Stallung].ScoreValue;
           
            player.Value.Score = player.Value.ABVScoreDetail.BuildingScore + player.Value.ABVScoreDetail.FarmFieldsFullScore;

            foreach (var keyValuePair in player.Value.ABVScoreDetail.AnimalCountScores)
            {
                player.Value.Score += keyValuePair.Value;
            }
            foreach (var keyValuePair in player.Value.ABVScoreDetail.AnimalBonusScores)
            {
                player.Value.Score += keyValuePair.Value;
            }
        }

        /// <summary>
        /// Places animals from the pool onto one farm field. The pool must hold at least amount
        /// unplaced animals: with 5 in the pool and 3 placed, amount 2 passes and amount 3 throws.
        /// The field must accept the type or Any and stay within capacity. Placing on an Any
        /// pasture locks the whole pasture to this type, while an Any field outside a pasture is
        /// locked on its own. Nothing happens once the game has ended.
        /// </summary>
        public static void PlaceAnimal(Game game, Guid playerId, AnimalType animalType, int targetField, int amount, IABVMessageManager messageManager, bool autoplaced = false)
        {
            if (game.MetaGameInfos.GameEnded)
            {
                return;
            }
            Player player = game.Players[playerId];


            if (player.Farm.RessourcePool.Animals[animalType] - amount < player.Farm.PlacedAnimals[animalType])
            {
                throw new Exception("Cant place " + amount + " animals of type: " + animalType);
            }

            FarmField field = player.Farm.FarmFields[targetField];

            if (!field.AnimalCapacities.ContainsKey(AnimalType.Any) && !field.AnimalCapacities.ContainsKey(animalType))
            {
                throw new Exception("Animaltype " + animalType + " is not present in the farmfield capacities");
            }

            // A typed capacity limits the total on the field after adding amount, while an Any
            // capacity is compared with amount alone.
            if ((field.AnimalCapacities.ContainsKey(animalType) && (field.CurrentAnimalsPresent.ContainsKey(animalType) ? field.CurrentAnimalsPresent[animalType] : 0) + amount > field.AnimalCapacities[animalType])
                || (field.AnimalCapacities.ContainsKey(AnimalType.Any) && field.AnimalCapacities[AnimalType.Any] < amount))
            {
                throw new Exception("No more place on this field to place " + amount + " animals");
            }

            if (field.PastureId != -1)
            {
                Pasture pasture = player.Farm.Pastures[field.PastureId];
                // The first animal on an untyped pasture fixes its type. Every field of the
                // pasture swaps Any for this type at AnimalPerField, which also removes Any from
                // the target field, so the next block is skipped.
                if (pasture.Animal == AnimalType.Any)
                {
                    pasture.Animal = animalType;
                    foreach (int farmFieldId in pasture.FarmFields)
                    {
                        player.Farm.FarmFields[farmFieldId].AnimalCapacities[animalType] = pasture.AnimalPerField;
                        player.Farm.FarmFields[farmFieldId].AnimalCapacities.Remove(AnimalType.Any);
                    }
                }
            }

            // Outside pastures, a field with Any capacity keeps the same number, but now for this
            // type only.
            if (field.AnimalCapacities.ContainsKey(AnimalType.Any))
            {
                field.AnimalCapacities[animalType] = field.AnimalCapacities[AnimalType.Any];
                field.AnimalCapacities.Remove(AnimalType.Any);
            }

            if (!field.CurrentAnimalsPresent.ContainsKey(animalType))
                field.CurrentAnimalsPresent[animalType] = 0;

            field.CurrentAnimalsPresent[animalType] += amount;
            player.Farm.PlacedAnimals[animalType] += amount;

            messageManager.DisplayAnimalPlaced(playerId, animalType, targetField, amount, autoplaced);
        }

        /// <summary>
        /// Takes placed animals off a field; they remain in the pool as unplaced and can be lost in
        /// a later CheckAnimalLoss. When the field no longer holds that type, a non-pasture field
        /// has its capacity recomputed by FarmController, depending on whether it holds a building.
        /// A pasture whose fields hold no animals at all returns to Any, with AnimalPerField on
        /// every field.
        /// </summary>
        public static void RemoveAnimal(Game game, Guid playerId, AnimalType animalType, int targetField, int amount, IABVMessageManager messageManager)
        {
            Player player = game.Players[playerId];

            if (player.Farm.PlacedAnimals[animalType] < amount)
            {
                throw new Exception("Cant remove " + amount + " animals of type: " + animalType + " because they haven't been placed");
            }

            FarmField field = player.Farm.FarmFields[targetField];

            if (!field.CurrentAnimalsPresent.ContainsKey(animalType))
            {
                throw new Exception("Cant remove animal of type " + animalType + " on a field where the animal is not present");
            }

            if (field.CurrentAnimalsPresent[animalType] < amount)
            {
                throw new Exception("No enough animals in this field to remove " + amount);
            }

            field.CurrentAnimalsPresent[animalType] -= amount;

            // Removing the empty key matters, because the pasture check below looks at
            // CurrentAnimalsPresent.Count on every field.
            if (field.CurrentAnimalsPresent[animalType] == 0)
            {
                field.CurrentAnimalsPresent.Remove(animalType);

                if (field.PastureId == -1)
                {
                    if (field.Building == BuildingType.None)
                        FarmController.CalculateOpenFieldCapacity(player.Farm, field.Id);
                    else
                        FarmController.CalculateBuildingFieldCapacity(player.Farm, game, field.Id);
                }
            }

            if (field.PastureId != -1)
            {
                Pasture pasture = player.Farm.Pastures[field.PastureId];

                bool pasturestillanimals = false;
                foreach (int farmFieldId in pasture.FarmFields)
                {
                    if (player.Farm.FarmFields[farmFieldId].CurrentAnimalsPresent.Count > 0)
                    {
                        pasturestillanimals = true;
                        break;
                    }
                }
                if (!pasturestillanimals)
                {
                    pasture.Animal = AnimalType.Any;

                    foreach (int farmFieldId in pasture.FarmFields)
                    {
                        // Clear also drops any other capacity keys before Any is restored.
                        player.Farm.FarmFields[farmFieldId].AnimalCapacities.Clear();
                        player.Farm.FarmFields[farmFieldId].AnimalCapacities[pasture.Animal] = pasture.AnimalPerField;
                    }
                }
            }

            player.Farm.PlacedAnimals[animalType] -= amount;

            messageManager.DisplayAnimalRemoved(playerId, animalType, targetField, amount);
        }

        /// <summary>
        /// Each CompleteAction method follows the same pattern: the player must have an
        /// ActionToComplete and the matching ReplyType, the answer is stored on the round
        /// description, Completing is set, and ActionController.CompleteAction carries on. This one
        /// accepts field or border ids and copies the list, so later changes to the caller's list
        /// do not reach the game.
        /// </summary>
        public static void CompleteActionPlaceObjects(Game game, Guid playerId, List<int> placementTargetIds, IABVMessageManager messageManager)
        {
            if (game.PlayerRoundDescriptions[playerId].ActionToComplete == null)
            {
                throw new Exception("There is no action to complete");
            }

            if (game.PlayerRoundDescriptions[playerId].ReplyType != ReplyType.FieldReply &&
                game.PlayerRoundDescriptions[playerId].ReplyType != ReplyType.BorderReply)
            {
                throw new Exception("Wrong reply type");
            }

            game.PlayerRoundDescriptions[playerId].SelectedObjIDs = new List<int>(placementTargetIds);
            game.PlayerRoundDescriptions[playerId].Completing = true;
            ActionController.CompleteAction(game, game.Players[playerId], messageManager);
        }

        /// <summary>
        /// Finishes an action without further choices, going to ActionController.DoFollowupAction
        /// instead of CompleteAction. It refuses only when all of these hold: the action is not
        /// Repeatable, the active field is not Mauern, and the action is a PlaceBorderAction or
        /// PlaceFutterTrogAction whose FreeAmount is not 0.
        /// </summary>
        public static void CompleteActionDone(Game game, Guid playerId, IABVMessageManager messageManager)
        {
            if (game.PlayerRoundDescriptions[playerId].ActionToComplete == null)
            {
                throw new Exception("There is no action to complete");
            }

            //An action can be done with less ressources -> thats why it's allowed here.
            if (!game.PlayerRoundDescriptions[playerId].ActionToComplete.Repeatable &&
                game.PlayerRoundDescriptions[playerId].ActiveActionField != ActionFieldType.Mauern &&
                ((game.PlayerRoundDescriptions[playerId].ActionToComplete is PlaceBorderAction && ((PlaceBorderAction)game.PlayerRoundDescriptions[playerId].ActionToComplete).FreeAmount != 0) ||
                 (game.PlayerRoundDescriptions[playerId].ActionToComplete is PlaceFutterTrogAction && ((PlaceFutterTrogAction)game.PlayerRoundDescriptions[playerId].ActionToComplete).FreeAmount != 0)))


            {
                throw new Exception("Action to complete is not repeatable");
            }

            game.PlayerRoundDescriptions[playerId].Completing = true;
            ActionController.DoFollowupAction(game.PlayerRoundDescriptions[playerId].ActionToComplete, game, game.Players[playerId], messageManager);
        }

        /// <summary>
        /// Stores the chosen BorderDirection and accepts only a DirectionReply.
        /// </summary>
        public static void CompleteActionChooseDirection(Game game, Guid playerId, BorderDirection targetDirection, IABVMessageManager messageManager)
        {
            if (game.PlayerRoundDescriptions[playerId].ActionToComplete == null)
            {
                throw new Exception("There is no action to complete");
            }

            if (game.PlayerRoundDescriptions[playerId].ReplyType != ReplyType.DirectionReply)
            {
                throw new Exception("Wrong reply type");
            }

            game.PlayerRoundDescriptions[playerId].SelectedDirection = targetDirection;
            game.PlayerRoundDescriptions[playerId].Completing = true;
            ActionController.CompleteAction(game, game.Players[playerId], messageManager);
        }

        /// <summary>
        /// Stores the chosen RessourceType and accepts only a RessourceReply.
        /// </summary>
        public static void CompleteActionChooseRessource(Game game, Guid playerId, RessourceType targetRessourceType, IABVMessageManager messageManager)
        {
            if (game.PlayerRoundDescriptions[playerId].ActionToComplete == null)
            {
                throw new Exception("There is no action to complete");
            }

            if (game.PlayerRoundDescriptions[playerId].ReplyType != ReplyType.RessourceReply)
            {
                throw new Exception("Wrong reply type");
            }

            game.PlayerRoundDescriptions[playerId].SelectedRessource = targetRessourceType;
            game.PlayerRoundDescriptions[playerId].Completing = true;
            ActionController.CompleteAction(game, game.Players[playerId], messageManager);
        }

        /// <summary>
        /// Stores the chosen BuildingType and accepts only a BuildingTypeReply.
        /// </summary>
        public static void CompleteActionChooseBuilding(Game game, Guid playerId, BuildingType targetBuildingType, IABVMessageManager messageManager)
        {
            if (game.PlayerRoundDescriptions[playerId].ActionToComplete == null)
            {
                throw new Exception("There is no action to complete");
            }

            if (game.PlayerRoundDescriptions[playerId].ReplyType != ReplyType.BuildingTypeReply)
            {
                throw new Exception("Wrong reply type");
            }

            game.PlayerRoundDescriptions[playerId].SelectedBuilding = targetBuildingType;
            game.PlayerRoundDescriptions[playerId].Completing = true;
            ActionController.CompleteAction(game, game.Players[playerId], messageManager);
        }

        public static void CompleteActionChooseAnimal(Game game, Guid playerId, AnimalType targetAnimalType, IABVMessageManager messageManager)
        {
            if (game.PlayerRoundDescriptions[playerId].ActionToComplete == null)
            {
                throw new Exception("There is no action to complete");
            }

            if (game.PlayerRoundDescriptions[playerId].ReplyType != ReplyType.AnimalTypeReply)
            {
                throw new Exception("Wrong reply type");
            }

            game.PlayerRoundDescriptions[playerId].SelectedAnimal = targetAnimalType;
            game.PlayerRoundDescriptions[playerId].Completing = true;
            ActionController.CompleteAction(game, game.Players[playerId], messageManager);
        }

        /// <summary>
        /// A yes or no answer goes into Answer, the same field CompleteActionMoveStallTrough uses
        /// for its isTrough flag.
        /// </summary>
        public static void CompleteActionOptional(Game game, Guid playerId, bool answer, IABVMessageManager messageManager)
        {
            if (game.PlayerRoundDescriptions[playerId].ActionToComplete == null)
            {
                throw new Exception("There is no action to complete");
            }

            if (game.PlayerRoundDescriptions[playerId].ReplyType != ReplyType.OptionalReply)
            {
                throw new Exception("Wrong reply type");
            }

            game.PlayerRoundDescriptions[playerId].Answer = answer;
            game.PlayerRoundDescriptions[playerId].Completing = true;
            ActionController.CompleteAction(game, game.Players[playerId], messageManager);
        }

        /// <summary>
        /// Appends fromId and then toId to SelectedObjIDs instead of replacing the list, so they
        /// follow any ids already stored there. Answer carries the isTrough flag.
        /// </summary>
        public static void CompleteActionMoveStallTrough(Game game, Guid playerId, int fromId, int toId, bool isTrough, IABVMessageManager messageManager)
        {
            if (game.PlayerRoundDescriptions[playerId].ActionToComplete == null)
            {
                throw new Exception("There is no action to complete");
            }

            if (game.PlayerRoundDescriptions[playerId].ReplyType != ReplyType.FromToReply)
            {
                throw new Exception("Wrong reply type");
            }

            game.PlayerRoundDescriptions[playerId].Answer = isTrough;
            game.PlayerRoundDescriptions[playerId].SelectedObjIDs.Add(fromId);
            game.PlayerRoundDescriptions[playerId].SelectedObjIDs.Add(toId);

            game.PlayerRoundDescriptions[playerId].Completing = true;
            ActionController.CompleteAction(game, game.Players[playerId], messageManager);
        }

        /// <summary>
        /// Undoes one step by copying fields back from PreviousState and then clearing it, so a
        /// second call returns false until a new snapshot is stored. Fields not assigned here, such
        /// as MetaGameInfos, TurnSteps and AllBuildings, keep their current values. The return
        /// value tells whether the undo crosses a round or a turn-step boundary.
        /// </summary>
        public static bool SetGameToPreviousState(Game game)
        {
            if (game.PreviousState == null)
            {
                return false;
            }

            Game prevGame = game.PreviousState;

            // Computed before restoring. It is false only when the snapshot is in the same round
            // and the last TurnStep already has actions. For example, both states in round 3 with
            // 2 actions in the last step give false, while a snapshot from round 2 gives true.
            bool roundChange = !(prevGame.CurrentRound == game.CurrentRound && game.TurnSteps[game.TurnSteps.Count - 1].Actions.Count != 0);

            game.Players = prevGame.Players;
            game.CurrentPlayer = prevGame.CurrentPlayer;
            game.AvailableBuildings = prevGame.AvailableBuildings;
            game.CurrentRound = prevGame.CurrentRound;
            game.ActionFields = prevGame.ActionFields;
            game.AvailableBuildings = prevGame.AvailableBuildings;
            game.PreviousState = null;
            game.PlayerRoundDescriptions = prevGame.PlayerRoundDescriptions;

            game.EarnFarmFieldsLeft = prevGame.EarnFarmFieldsLeft;
            game.FutterTrogLeft = prevGame.FutterTrogLeft;
            game.GamePhase = prevGame.GamePhase;

            game.EndTurnRequest = prevGame.EndTurnRequest;
            game.StallStallungLeft = prevGame.StallStallungLeft;

            game.StartPlayer = prevGame.StartPlayer;
            game.LastWorkerPlacedPlayer = prevGame.LastWorkerPlacedPlayer;
   
            // Falls man selbst den letzten Worker gesetzt hat (und z.b. wegen Bratpfanne nochmal dran ist)
            if (game.Players[game.CurrentPlayer].ActionsLeft < game.Players.Values.First(p => p.Id != game.CurrentPlayer).ActionsLeft ||
                game.Players[game.CurrentPlayer].ActionsLeft < 3 && game.Players[game.CurrentPlayer].ActionsLeft == game.Players.Values.First(p => p.Id != game.CurrentPlayer).ActionsLeft && game.LastWorkerPlacedPlayer == game.CurrentPlayer
                
                // Falls alle ungefähr gleich viele ActionPoints haben
                || game.Players[game.CurrentPlayer].ActionsLeft == 3 && game.Players[game.CurrentPlayer].ActionsLeft == game.Players.Values.First(p => p.Id != game.CurrentPlayer).ActionsLeft && 
                                                                        game.StartPlayer != game.CurrentPlayer)
                                    
            {
                // The turn passes to the other player in three cases: the current one has fewer
                // ActionsLeft; both have the same count below 3 and the current one placed the
                // last worker; or both have exactly 3 and the current one is not StartPlayer.
                // These three cases arise because && binds tighter than ||. For example, 1 action
                // left against 2 switches the player.
                game.CurrentPlayer = game.Players.Values.First(p => p.Id != game.CurrentPlayer).Id;
            }
            return roundChange;
        }
        #endregion
    }
}
