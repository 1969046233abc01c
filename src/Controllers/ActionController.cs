/*
 * Runs the game's actions against a Game and the active Player, either at once or in two steps
 * when the player must choose something. CheckAndExecuteAction tests an action's preconditions and
 * dispatches on ActionType to an Execute method. Actions that need no input change the state and
 * then call DoFollowupAction. Actions that need input store themselves in the player's round
 * description as ActionToComplete, set a ReplyType and ask the message manager; when the reply has
 * been written into that description, CompleteAction dispatches to the matching Complete method,
 * which finishes the change and then calls DoFollowupAction. DoFollowupAction keeps the chain
 * going through the per-player EnqueuedActions list, and once that list is empty it closes the
 * action for the player.
 */
using garvoVo.Logic.ABV.Model;
using garvoVo.Logic.ABV.Model.Actions;
using garvoVo.Logic.ABV.Model.Preconditions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace garvoVo.Logic.ABV.Controllers
{
    public static class ActionController
    {
        /// <summary>
        /// Global switch read only by DoFollowupAction: while true, an empty queue ends the call
        /// without any wrap-up. Because it is static, its value applies to every game handled in
        /// the process.
        /// </summary>
        public static bool CheckScore = false;

        /// <summary>
        /// Drives the action chain: appends the finished action's follow-ups to the player's queue,
        /// then either runs the first queued action or, once the queue is empty, closes the action.
        /// Running an action calls this method again, so a chain moves forward by recursion. An
        /// interactive action returns without calling back, and the rest of the queue waits until
        /// CompleteAction resumes it.
        /// </summary>
        public static void DoFollowupAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            // Follow-ups go to the end of the queue, so anything queued earlier runs first;
            // on-place actions queued by a Complete method run before the completed action's own
            // follow-ups. A null or empty list adds nothing, which is how the empty OptionalAction
            // used elsewhere skips ahead.
            if (action.FollowUpActions != null && action.FollowUpActions.Count > 0)
            {
                foreach (IAction followupaction in action.FollowUpActions)
                {
                    game.PlayerRoundDescriptions[activeplayer.Id].EnqueuedActions.Add(followupaction);
                }
            }
            
            if (activeplayer != null && game.PlayerRoundDescriptions[activeplayer.Id].EnqueuedActions.Count > 0)
            {
                // Queue is first in, first out; the entry is removed before it runs, so any nested
                // call of this method sees only what is still waiting.
                IAction switchaction = game.PlayerRoundDescriptions[activeplayer.Id].EnqueuedActions.First();
                game.PlayerRoundDescriptions[activeplayer.Id].EnqueuedActions.RemoveAt(0);
                CheckAndExecuteAction(switchaction, game, activeplayer, messageManager);
            }
            else if (activeplayer != null && game.GamePhase != GamePhase.End && !CheckScore)
            {
                // Actions that changed borders, troughs, buildings or base capacities only set
                // RecalculateFarm, and the capacities are derived here once, at the end of the
                // whole chain.
                if (game.PlayerRoundDescriptions[activeplayer.Id].RecalculateFarm)
                    FarmController.RecalculateAnimalCapacity(activeplayer.Farm, game, false);

                activeplayer.Stats.CheckOnHandRessources(activeplayer.Farm.RessourcePool);
                activeplayer.Stats.CheckPlacedAnimals(activeplayer.Farm.PlacedAnimals);

                // PreventAnimalLoss is read before both round descriptions are cleared and written
                // back in either branch below, so whatever Clear does to it, the active player's
                // flag keeps its value through the wrap-up.
                bool bufferlost = game.PlayerRoundDescriptions[activeplayer.Id].PreventAnimalLoss;

                // Both players' descriptions are cleared, not just the active player's, so no
                // selection or pending action from this chain is left for the next one.
                game.PlayerRoundDescriptions[game.PlayerOneID].Clear();
                game.PlayerRoundDescriptions[game.PlayerTwoID].Clear();

                PlayerController.PlaceAllPossible(game, activeplayer, messageManager);

                // Set when at least one of the player's additional actions could run now.
                bool MoveStallPossible = false;
                foreach (OptionalAction moveaction in activeplayer.AdditionalActions)
                {
                    // Starts true and becomes false at the first precondition that does not hold,
                    // so it stays true only when every precondition of this additional action
                    // holds; an action with no preconditions counts as possible.
                    bool localfailed = true;
                    foreach (IPrecondition precondition in moveaction.Preconditions)
                    {
                        if (!PreconditionController.EvaluatePrecondition(precondition, game, activeplayer, false))
                        {
                            localfailed = false;
                            break;
                        }
                    }

                    if (localfailed)
                    {
                        MoveStallPossible = true;
                        break;
                    }
                }

                // The non-short-circuit | still evaluates both sides. When animals are left
                // unplaced or an additional action is possible, the player only gets the
                // action-done message and the action is not ended; otherwise
                // GameLogicController.EndAction ends it.
                if (PlayerController.GetUnplacedAnimals(activeplayer).Count > 0 | MoveStallPossible)
                {
                    game.PlayerRoundDescriptions[activeplayer.Id].PreventAnimalLoss = bufferlost;
                    messageManager.DisplayActionDone(activeplayer.Id);
                }
                else
                {
                    game.PlayerRoundDescriptions[activeplayer.Id].PreventAnimalLoss = bufferlost;
                    GameLogicController.EndAction(game, activeplayer.Id, messageManager);
                }
            }
        }

        /// <summary>
        /// Entry point for any action: checks the preconditions, then dispatches on ActionType. A
        /// null Preconditions list means the action has no conditions.
        /// </summary>
        public static void CheckAndExecuteAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            if (action.Preconditions != null)
            {
                foreach (IPrecondition preconidition in action.Preconditions)
                {
                    // The first failing precondition skips this action but not the chain: an empty
                    // OptionalAction adds no follow-ups, so DoFollowupAction moves on to the next
                    // queued action or the wrap-up.
                    if (!PreconditionController.EvaluatePrecondition(preconidition, game, activeplayer, false))
                    {
                        DoFollowupAction(new OptionalAction() { }, game, activeplayer, messageManager);
                        return;
                    }
                }
            }

            switch (action.ActionType)
            {
                case ActionType.ActionFieldEarnRessource:
                    ExecuteActionFieldEarnRessourceAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.GainStartPlayer:
                    ExecuteGainStartPlayerAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.TransferRessourcePool:
                    ExecuteTransferRessourcePoolAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.PayRessource:
                    ExecutePayRessourceAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.PayAnimal:
                    ExecutePayAnimalAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.PlaceBorderAction:
                    ExecutePlaceBorderAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.PlayerEarnRessource:
                    ExecutePlayerEarnRessourceAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.PlayerEarnAnimal:
                    ExecutePlayerEarnAnimalAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.AddWorkerPerRound:
                    ExecuteAddWorkerPerRoundAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.ActionFieldEarnBorder:
                    ExecuteActionFieldEarnBorderAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.PlayerEarnFarmFields:
                    ExecutePlayerEarnFarmFieldsAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.PlaceFutterTrog:
                    ExecutePlaceFutterTrogAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.ActionFieldEarnAnimal:
                    ExecuteActionFieldEarnAnimalAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.UpgradeStall:
                    ExecuteUpgradeStallAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.ChooseSpecialBuilding:
                    ExecuteChooseSpecialBuildingAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.PlaceBuilding:
                    ExecutePlaceBuildingAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.PlayerEarnChosenAnimal:
                    ExecutePlayerEarnChosenAnimalAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.UpgradeWohnhuette:
                    ExecuteUpgradeWohnhuetteAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.SetMinAnimalToReproduce:
                    ExecuteSetMinAnimalToReproduceAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.AddAnimalCapacitiesToUnusedFields:
                    ExecuteAddAnimalCapacitiesToUnusedFieldsAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.PayDifferentAnimal:
                    ExecutePayDifferentAnimalAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.DoubleAnimalsOnFarmFieldsWithOneAnimal:
                    ExecuteDoubleAnimalsPasturesWithOneAnimalAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.AdditionalReproduction:
                    ExecuteAdditionalReproductionAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.AddDiscount:
                    ExecuteAddDiscountAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.PlayerEarnChosenRessource:
                    ExecutePlayerEarnChosenRessourceAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.PayChosenAnimalAction:
                    ExecutePayChosenAnimalAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.Optional:
                    ExecuteOptionalAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.AddPlayerAction:
                    ExecuteAddPlayerAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.MoveStallOrThrough:
                    ExecuteMoveStallOrThrough(action, game, activeplayer, messageManager);
                    break;
                case ActionType.SetAnimalCapacity:
                    ExecuteSetAnimalCapacityAction(action, game, activeplayer, messageManager);
                    break;
                case ActionType.EmptyAnimals:
                    ExecuteEmptyAnimalsAction(action, game, activeplayer, messageManager);
                    break;
                // The Building score actions take no message manager and do not call
                // DoFollowupAction, so after them control returns to the caller without continuing
                // the queue.
                case ActionType.BuildingLoseScorePerBuildingInRow:
                    ExecuteBuildingLoseScorePerBuildingInRowAction(action, game, activeplayer);
                    break;
                case ActionType.BuildingEarnScoreByMinAnimals:
                    ExecuteBuildingEarnScoreByMinAnimalsAction(action, game, activeplayer);
                    break;
                case ActionType.BuildingEarnScorePerNeighbourFieldWithBuilding:
                    ExecuteBuildingEarnScorePerNeighbourFieldWithBuildingAction(action, game, activeplayer);
                    break;
                case ActionType.BuildingSetScore:
                    ExecuteBuildingSetScoreAction(action, game, activeplayer);
                    break;
                case ActionType.BuildingEarnScorePerRessource:
                    ExecuteBuildingEarnScorePerRessourceAction(action, game, activeplayer);
                    break;
                case ActionType.TakeRessourceFromField:
                    ExecuteTakeRessourceFromFieldAction(action, game, activeplayer, messageManager);
                    break;
                // Any ActionType without a case throws, so each new action type needs a case here,
                // and a Complete case as well if it waits for a reply.
                default:
                    throw new Exception("Action of type "+action.ActionType+" not implemented.");
            }
        }

        /// <summary>
        /// Waits for a FromToReply; CompleteMoveStallOrThroughAction later reads the source and
        /// target field ids from SelectedObjIDs.
        /// </summary>
        private static void ExecuteMoveStallOrThrough(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete = action;
            game.PlayerRoundDescriptions[activeplayer.Id].ReplyType = ReplyType.FromToReply;

            messageManager.InteractionMoveStallOrThrough(activeplayer.Id);
        }

        /// <summary>
        /// Gives the player a standing additional action. DoFollowupAction tests the preconditions
        /// of these actions to decide whether the turn can stay open, and it casts each one to
        /// OptionalAction, so NewAction has to be one.
        /// </summary>
        private static void ExecuteAddPlayerAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            AddPlayerActionAction castAction = (AddPlayerActionAction)action;
            activeplayer.AdditionalActions.Add((OptionalAction)castAction.NewAction);

            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Offers only those of the action's animal types of which the player has at least Amount.
        /// Example: Amount 2, AnimalTypes {Sheep, Pig, Cow}, pool Sheep 3, Pig 1, Cow 0 gives
        /// {Sheep}, which is paid at once without asking.
        /// </summary>
        private static void ExecutePayChosenAnimalAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PayChosenAnimalAction castAction = (PayChosenAnimalAction)action;

            // ActionToComplete is set before the possible direct CompleteAction call, because
            // CompleteAction dispatches on it.
            game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete = action;
            game.PlayerRoundDescriptions[activeplayer.Id].ReplyType = ReplyType.AnimalTypeReply;

            List<AnimalType> possibleAnimals = new List<AnimalType>();

            foreach (AnimalType animaltype in castAction.AnimalTypes)
            {
                if (activeplayer.Farm.RessourcePool.Animals[animaltype] >= castAction.Amount)
                    possibleAnimals.Add(animaltype);
            }

            // With exactly one possible type the choice is made for the player; with zero or
            // several the list, which may be empty, is sent for a reply.
            if (possibleAnimals.Count == 1)
            {
                game.PlayerRoundDescriptions[activeplayer.Id].SelectedAnimal = possibleAnimals.First();
                CompleteAction(game, activeplayer, messageManager);
            }
            else
            {
                messageManager.InteractionPlayerChoseAnimal(possibleAnimals, activeplayer.Id);
            }
        }

        /// <summary>
        /// Yes/no question shown with the action's LocaCode; CompleteOptionalAction runs the
        /// action's follow-ups only when the answer is yes.
        /// </summary>
        private static void ExecuteOptionalAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            OptionalAction castAction = (OptionalAction)action;
            game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete = action;
            game.PlayerRoundDescriptions[activeplayer.Id].ReplyType = ReplyType.OptionalReply;
            messageManager.InteractionOptional(castAction.LocaCode, activeplayer.Id);
        }

        /// <summary>
        /// Overwrites the animal capacities of a building type with the action's values, both on
        /// the Building in game.AllBuildings and on the first of the player's fields that holds
        /// that building.
        /// </summary>
        private static void ExecuteSetAnimalCapacityAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            SetAnimalCapacityAction castAction = (SetAnimalCapacityAction)action;
            FarmField buildingfield = null;
            // game.AllBuildings is keyed only by building type, so this Building object belongs to
            // the game rather than to one player's farm.
            Building building = game.AllBuildings[castAction.BuildingType];
            
            foreach (FarmField field in activeplayer.Farm.FarmFields.Values)
            {
                if (field.Building == castAction.BuildingType)
                {
                    buildingfield = field;
                    break;
                }
            }

            // Each target gets its own copy, so later changes to one of them leave the other and
            // the action's dictionary unchanged.
            building.AnimalCapacities = new Dictionary<AnimalType, int>(castAction.AnimalCapacities);
            buildingfield.AnimalCapacities = new Dictionary<AnimalType, int>(castAction.AnimalCapacities);

            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Clears the capacities of the field holding the given building and the game-wide Building
        /// entry, then removes every animal standing on that field through
        /// GameLogicController.RemoveAnimal.
        /// </summary>
        private static void ExecuteEmptyAnimalsAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            EmptyAnimalsAction castAction = (EmptyAnimalsAction)action;
            FarmField buildingfield = null;
            Building building = game.AllBuildings[castAction.BuildingType];

            foreach (FarmField field in activeplayer.Farm.FarmFields.Values)
            {
                if (field.Building == castAction.BuildingType)
                {
                    buildingfield = field;
                    break;
                }
            }

            building.AnimalCapacities = new Dictionary<AnimalType, int>();
            buildingfield.AnimalCapacities = new Dictionary<AnimalType, int>();

            // Keys are copied into a list first, so the loop does not enumerate the dictionary
            // while RemoveAnimal works on the same field. Each call passes the full current count
            // of that type, so the type is emptied.
            List<AnimalType> animaltypes = new List<AnimalType>(buildingfield.CurrentAnimalsPresent.Keys);
            foreach (AnimalType animaltype in animaltypes)
            {
                GameLogicController.RemoveAnimal(game, activeplayer.Id, animaltype, buildingfield.Id, buildingfield.CurrentAnimalsPresent[animaltype], messageManager);
            }

            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Waits for a RessourceReply; the completion adds the action's Amount of the chosen
        /// resource type.
        /// </summary>
        private static void ExecutePlayerEarnChosenRessourceAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PlayerEarnChosenRessourceAction castAction = (PlayerEarnChosenRessourceAction)action;

            game.PlayerRoundDescriptions[activeplayer.Id].ReplyType = ReplyType.RessourceReply;
            game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete = castAction;
            messageManager.InteractionPlayerEarnChosenRessource(activeplayer.Id);
        }

        /// <summary>
        /// Discounts add up: two wood discounts of 1 give Wood 2. Costs elsewhere lower each unit's
        /// price by this value, and never below zero.
        /// </summary>
        private static void ExecuteAddDiscountAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            AddDiscountAction castAction = (AddDiscountAction)action;

            foreach (KeyValuePair<RessourceType, int> kvp in castAction.DiscountDict)
            {
                if (!activeplayer.Discounts.ContainsKey(kvp.Key))
                    activeplayer.Discounts[kvp.Key] = 0;
                activeplayer.Discounts[kvp.Key] += kvp.Value;
            }

            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Does not continue the chain through DoFollowupAction; it makes this player current,
        /// switches to the extra breeding phase and hands control to
        /// GameLogicController.BeforeBreedingPhase.
        /// </summary>
        private static void ExecuteAdditionalReproductionAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            game.CurrentPlayer = activeplayer.Id;
            game.GamePhase = GamePhase.ExtraBeforeFirstBreeding;

            GameLogicController.BeforeBreedingPhase(game, messageManager);
        }

        /// <summary>
        /// Score is BaseScore minus MalusPerBuilding for every field in the given row that holds
        /// any building, which includes this building if it stands in that row. Example: BaseScore
        /// 5, MalusPerBuilding 1 and three built fields gives 2; the result can go below zero.
        /// </summary>
        private static void ExecuteBuildingLoseScorePerBuildingInRowAction(IAction action, Game game, Player activeplayer)
        {
            BuildingLoseScorePerBuildingInRowAction castAction = (BuildingLoseScorePerBuildingInRowAction)action;
            Building building = game.AllBuildings[castAction.BuildingType];

            List<int> fieldswithbuildingsinrow = activeplayer.Farm.FarmFields.Values.Where(field => field.RowType == castAction.RowType && field.Building != BuildingType.None).Select(field => field.Id).ToList();
            int buildings = fieldswithbuildingsinrow.Count();
            int malus = (castAction.MalusPerBuilding*buildings);


            building.ScoreValue = castAction.BaseScore - malus;

        }

        /// <summary>
        /// For each pasture whose fields together hold exactly one animal, that animal gets a
        /// second one of its type, added to the field, the resource pool and the placed-animal
        /// count so that all three stay in step. Example: a pasture of two fields with one sheep in
        /// total ends with two sheep on that field.
        /// </summary>
        private static void ExecuteDoubleAnimalsPasturesWithOneAnimalAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            foreach(Pasture pasture in activeplayer.Farm.Pastures.Values)
            {
                int animalcount = 0;
                foreach (int fieldid in pasture.FarmFields)
                {
                    foreach(KeyValuePair<AnimalType, int> kvp in activeplayer.Farm.FarmFields[fieldid].CurrentAnimalsPresent)
                    {
                        animalcount += kvp.Value;
                    }
                }

                if(animalcount == 1)
                {
                    // With a pasture total of 1 exactly one field has a sum of 1, so First finds
                    // it and the type whose count is 1 is doubled.
                    FarmField field = activeplayer.Farm.FarmFields[pasture.FarmFields.First(fieldid => activeplayer.Farm.FarmFields[fieldid].CurrentAnimalsPresent.Values.Sum() == 1)];
                    List<AnimalType> alltypes = field.CurrentAnimalsPresent.Where(kvp => kvp.Value == 1).Select(kvp => kvp.Key).ToList();
                    foreach(AnimalType type in alltypes)
                    {
                        field.CurrentAnimalsPresent[type] += 1;
                        activeplayer.Farm.RessourcePool.Animals[type] += 1;
                        activeplayer.Farm.PlacedAnimals[type] += 1;
                    }
                }
            }

            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Asks for AnimalTypeAmount different animal types, each worth Amount animals, one reply
        /// at a time. Types already chosen are kept on the action object itself in ChosenAnimals
        /// until the completion resets the list.
        /// </summary>
        private static void ExecutePayDifferentAnimalAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PayDifferentAnimalAction castAction = (PayDifferentAnimalAction)action;

            game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete = action;
            game.PlayerRoundDescriptions[activeplayer.Id].ReplyType = ReplyType.AnimalTypeReply;

            List<AnimalType> possibleAnimals = new List<AnimalType>();

            if (castAction.ChosenAnimals == null)
                castAction.ChosenAnimals = new List<AnimalType>();

            // Candidates are types with at least Amount animals that were not chosen yet. Example:
            // AnimalTypeAmount 2, Amount 1, pool Sheep 2, Pig 0, Cow 1, Horse 0 gives {Sheep,
            // Cow}, which is enough for the two picks still needed.
            foreach (KeyValuePair<AnimalType, int>kvp in activeplayer.Farm.RessourcePool.Animals)
            {
                if (kvp.Value >= castAction.Amount && !castAction.ChosenAnimals.Contains(kvp.Key))
                    possibleAnimals.Add(kvp.Key);
            }

            // Throws when fewer candidates remain than picks are still missing, so a request for a
            // reply is only made when it can be met.
            if (possibleAnimals.Count < castAction.AnimalTypeAmount - castAction.ChosenAnimals.Count)
                throw new Exception("Not enough animals");

            messageManager.InteractionPlayerPayChosenAnimal(possibleAnimals, activeplayer.Id);
        }

        /// <summary>
        /// Each ScoreByAnimals entry pairs an animal type with a threshold and points. Its points
        /// count when the player has at least that many of that type placed. Example: {Sheep: (4,
        /// 2), Cow: (2, 3)} with 5 sheep and 1 cow placed gives 2, added to BaseScore.
        /// </summary>
        private static void ExecuteBuildingEarnScoreByMinAnimalsAction(IAction action, Game game, Player activeplayer)
        {
            BuildingEarnScoreByMinAnimalsAction castAction = (BuildingEarnScoreByMinAnimalsAction)action;
            Building building = game.AllBuildings[castAction.BuildingType];

            int score = castAction.ScoreByAnimals.
                Where(sby => activeplayer.Farm.PlacedAnimals[sby.Key] >= sby.Value.Key).
                Sum(sby => sby.Value.Value);

            building.ScoreValue = castAction.BaseScore + score;
        }

        private static void ExecuteBuildingSetScoreAction(IAction action, Game game, Player activeplayer)
        {
            BuildingSetScoreAction castAction = (BuildingSetScoreAction)action;
            Building building = game.AllBuildings[castAction.BuildingType];

            building.ScoreValue = castAction.Score;
        }

        /// <summary>
        /// Counts neighbours that hold a building. For each border of the field holding this
        /// building, the farm's border object gives the field on the other side; a null result is
        /// skipped, and every neighbour with a building adds ScorePerNeighbour. Example: BaseScore
        /// 2, ScorePerNeighbour 1 and two built neighbours gives 4.
        /// </summary>
        private static void ExecuteBuildingEarnScorePerNeighbourFieldWithBuildingAction(IAction action, Game game, Player activeplayer)
        {
            BuildingEarnScorePerNeighbourFieldWithBuildingAction castAction = (BuildingEarnScorePerNeighbourFieldWithBuildingAction)action;

            // Farm.Buildings maps a building type to the id of the field it stands on.
            int buildingid = activeplayer.Farm.Buildings[castAction.BuildingType];
            FarmField buildingfield = activeplayer.Farm.FarmFields[buildingid];
            Building building = game.AllBuildings[castAction.BuildingType];

            int score = buildingfield.FarmFieldBorders.Select(border => activeplayer.Farm.FarmFieldBorders[border.Value].GetOtherFarmField(buildingfield, activeplayer.Farm.FarmFields)).Where(otherfield => otherfield != null && otherfield.Building != BuildingType.None).Sum(otherfield => castAction.ScorePerNeighbour);
            
            building.ScoreValue = castAction.BaseScore + score;
        }

        /// <summary>
        /// Raises BaseAnimalCapacities around the field in SelectedObjIDs[0]: on neighbours reached
        /// through the listed border keys, and on every field of the listed row types. The
        /// effective capacities are rebuilt later, because RecalculateFarm is set.
        /// </summary>
        private static void ExecuteAddAnimalCapacitiesToUnusedFieldsAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            AddAnimalCapacitiesToUnusedFieldsAction castAction = (AddAnimalCapacitiesToUnusedFieldsAction)action;

            int fieldId = game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs[0];
            FarmField field = activeplayer.Farm.FarmFields[fieldId];
            Dictionary<int,Dictionary<AnimalType,int>> changedFields = new Dictionary<int, Dictionary<AnimalType, int>>();

            if (castAction.AddCapacitiesToUnusedNeighbours != null)
            {
                foreach (var addVals in castAction.AddCapacitiesToUnusedNeighbours)
                {
                    // addVals.Key indexes the selected field's own border map. The other field
                    // across that border may be null, and a neighbour only qualifies if it has no
                    // building and no trough.
                    FarmField otherField = activeplayer.Farm.FarmFieldBorders[field.FarmFieldBorders[addVals.Key]].GetOtherFarmField(field, activeplayer.Farm.FarmFields);
                    if (otherField != null && otherField.Building == BuildingType.None && !otherField.FutterTrog)
                    {
                        foreach (KeyValuePair<AnimalType, int> animalVals in addVals.Value)
                        {
                            // Missing animal types start at zero, so the bonus adds to nothing
                            // rather than throwing on a missing key.
                            if (!otherField.BaseAnimalCapacities.ContainsKey(animalVals.Key))
                                otherField.BaseAnimalCapacities[animalVals.Key] = 0;

                            otherField.BaseAnimalCapacities[animalVals.Key] += animalVals.Value;

                        }
                        // changedFields holds the field's live BaseAnimalCapacities dictionary,
                        // not a copy, and it is what the display message receives.
                        changedFields[otherField.Id] = otherField.BaseAnimalCapacities;
                    }
                }
            }
            
            if (castAction.AddCapacitiesToUnusedRows != null)
            {
                foreach (var addVals in castAction.AddCapacitiesToUnusedRows)
                {
                    // Unlike the neighbour branch, every field of a matching row gets the bonus
                    // whatever it holds, and these fields are not put into changedFields.
                    foreach (FarmField ogField in activeplayer.Farm.FarmFields.Values)
                    {
                        if (ogField.RowType == addVals.Key)
                        {
                            foreach (KeyValuePair<AnimalType, int> animalVals in addVals.Value)
                            {
                                if (!ogField.BaseAnimalCapacities.ContainsKey(animalVals.Key))
                                    ogField.BaseAnimalCapacities[animalVals.Key] = 0;

                                ogField.BaseAnimalCapacities[animalVals.Key] += animalVals.Value;
                            }
                        }
                    }
                }
            }

            game.PlayerRoundDescriptions[activeplayer.Id].RecalculateFarm = true;
            messageManager.DisplayAddAnimalCapacitiesToFreeNeighboursAction(activeplayer.Id, changedFields);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        private static void ExecuteSetMinAnimalToReproduceAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            SetMinAnimalToReproduceAction castaction = (SetMinAnimalToReproduceAction)action;

            // Stores the player's new minimum for breeding and reports it; the value is used
            // wherever breeding reads MinAnimalToReproduce.
            activeplayer.MinAnimalToReproduce = castaction.Value;
            messageManager.DisplaySetMinAnimalToReproduce(activeplayer.Id, castaction.Value);
            DoFollowupAction(action, game, activeplayer, messageManager);

        }

        /// <summary>
        /// Needs no input: the player's Wohnhuette field is picked automatically and the upgrade is
        /// completed at once. The completion reads SelectedObjIDs[0], so the id added here is the
        /// one used only if the list was empty beforehand.
        /// </summary>
        private static void ExecuteUpgradeWohnhuetteAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete = action;
            game.PlayerRoundDescriptions[activeplayer.Id].ReplyType = ReplyType.FieldReply;
            game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs.Add(FarmController.GetWohnhuetteFarmField(activeplayer.Farm).Id);

            CompleteUpgradeWohnhuetteAction(game, activeplayer, messageManager);
        }

        /// <summary>
        /// Score is reset to zero and rebuilt each time, so repeated evaluation does not pile up.
        /// Example: Wood 3, Stone 2 and ScorePerRessource 1 gives 5.
        /// </summary>
        private static void ExecuteBuildingEarnScorePerRessourceAction(IAction action, Game game, Player activeplayer)
        {
            BuildingEarnScorePerRessourceAction castAction = (BuildingEarnScorePerRessourceAction)action;
            Building building = game.AllBuildings[castAction.BuildingType];

            building.ScoreValue = 0;

            foreach(KeyValuePair<RessourceType,int> kvp in activeplayer.Farm.RessourcePool.Ressources)
            {
                building.ScoreValue += (kvp.Value * castAction.ScorePerRessource);
            }

        }

        /// <summary>
        /// Offers the action's AnimalTypes list; for a dependent earning after PayDifferentAnimal
        /// that list has been rewritten to the types that were not paid.
        /// </summary>
        private static void ExecutePlayerEarnChosenAnimalAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PlayerEarnChosenAnimalAction castAction = (PlayerEarnChosenAnimalAction)action;

            game.PlayerRoundDescriptions[activeplayer.Id].ReplyType = ReplyType.AnimalTypeReply;
            game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete = castAction;
            messageManager.InteractionPlayerChoseAnimal(castAction.AnimalTypes, activeplayer.Id);
        }

        /// <summary>
        /// Fills the action field currently being refilled (FillPhaseActionField), not the player's
        /// active field; the player is only passed on so the chain can continue.
        /// </summary>
        private static void ExecuteActionFieldEarnRessourceAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            ActionFieldEarnRessourceAction castAction = (ActionFieldEarnRessourceAction)action;

            ActionField field = game.ActionFields[game.FillPhaseActionField];

            field.RessourcePool.Ressources[castAction.RessourceType] += castAction.Amount;
            messageManager.DisplayActionFieldEarnRessource(castAction.RessourceType, castAction.Amount, field.ActionFieldType);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        private static void ExecuteGainStartPlayerAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            // Only the start player id changes; turn order takes the new value wherever
            // StartPlayer is read.
            game.StartPlayer = activeplayer.Id;
            messageManager.DisplayGainStartPlayer(activeplayer.Id);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Moves the listed resources from the given action field to the player, but only while the
        /// field's OccupiedBy equals Guid.Empty; otherwise the action just continues the chain.
        /// </summary>
        private static void ExecuteTakeRessourceFromFieldAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            TakeRessourceFromFieldAction castAction = (TakeRessourceFromFieldAction)action;
            ActionField field = game.ActionFields[castAction.FieldType];
            
            if (field.OccupiedBy != Guid.Empty)
            {
                DoFollowupAction(action, game, activeplayer, messageManager);
            }
            else
            {
                foreach(KeyValuePair<RessourceType,int> kvp in castAction.Ressources)
                {
                    // The field loses and the player gains the same amount for each type, so the
                    // two pools change in step.
                    field.RessourcePool.Ressources[kvp.Key] -= kvp.Value;
                    activeplayer.Farm.RessourcePool.Ressources[kvp.Key] += kvp.Value;
                }

                activeplayer.Stats.AddRessources(castAction.Ressources);

                messageManager.DisplayTransferRessourcePool(new RessourcePool() { Ressources = castAction.Ressources }, field.ActionFieldType, activeplayer.Id);
                DoFollowupAction(action, game, activeplayer, messageManager);
            }
        }

        /// <summary>
        /// Takes what lies on the player's active action field. TransferPool returns the pool of
        /// what was moved, and that pool feeds both the statistics and the display.
        /// </summary>
        private static void ExecuteTransferRessourcePoolAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            ActionField field = game.ActionFields[game.PlayerRoundDescriptions[activeplayer.Id].ActiveActionField];

            RessourcePool getpool = RessourcePoolController.TransferPool(field.RessourcePool, activeplayer.Farm.RessourcePool);

            activeplayer.Stats.AddRessources(getpool.Ressources);
            activeplayer.Stats.AddAnimals(getpool.Animals);

            messageManager.DisplayTransferRessourcePool(getpool, field.ActionFieldType, activeplayer.Id);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Subtracts fixed animal amounts and throws when the pool holds fewer of a type than the
        /// amount to pay.
        /// </summary>
        private static void ExecutePayAnimalAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PayAnimalAction castAction = (PayAnimalAction)action;

            foreach(KeyValuePair<AnimalType,int> kvp in castAction.PayDictionary)
            {
                if (activeplayer.Farm.RessourcePool.Animals[kvp.Key] < kvp.Value)
                    throw new Exception("Not enough Animals to pay:" + kvp.Key + ":" + kvp.Value);

                activeplayer.Farm.RessourcePool.Animals[kvp.Key] -= kvp.Value;
            }

            // Runs after the pool has shrunk, so animals placed on the farm are brought back in
            // line with the counts that remain.
            PlayerController.RemoveNonexistentAnimals(game, activeplayer, messageManager);

            messageManager.DisplayPayAnimal(castAction.PayDictionary, activeplayer.Id, game.PlayerRoundDescriptions[activeplayer.Id].ActiveActionField);

            DoFollowupAction(castAction, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Pays resources; a WoodOrStone entry is a cost that may be paid in either wood or stone.
        /// </summary>
        private static void ExecutePayRessourceAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PayRessourceAction castAction = (PayRessourceAction)action;
            game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete = action;
            game.PlayerRoundDescriptions[activeplayer.Id].ReplyType = ReplyType.RessourceReply;

            // The choice is made for the player when only one of the two covers the cost. Example:
            // cost 2 with Wood 3 and Stone 1 picks wood. When both or neither cover it, the player
            // is asked. These checks use the raw pool; discounts are applied in
            // CompletePayRessourceAction.
            if(castAction.PayDictionary.ContainsKey(RessourceType.WoodOrStone))
            {
                if(activeplayer.Farm.RessourcePool.Ressources[RessourceType.Wood] >= castAction.PayDictionary[RessourceType.WoodOrStone] && activeplayer.Farm.RessourcePool.Ressources[RessourceType.Stone] < castAction.PayDictionary[RessourceType.WoodOrStone])
                {
                    game.PlayerRoundDescriptions[activeplayer.Id].SelectedRessource = RessourceType.Wood;
                    CompleteAction(game, activeplayer, messageManager);
                }
                else if (activeplayer.Farm.RessourcePool.Ressources[RessourceType.Stone] >= castAction.PayDictionary[RessourceType.WoodOrStone] && activeplayer.Farm.RessourcePool.Ressources[RessourceType.Wood] < castAction.PayDictionary[RessourceType.WoodOrStone])
                {
                    game.PlayerRoundDescriptions[activeplayer.Id].SelectedRessource = RessourceType.Stone;
                    CompleteAction(game, activeplayer, messageManager);
                }
                else
                {
                    messageManager.InteractionPayWoodStone(castAction.PayDictionary[RessourceType.WoodOrStone], activeplayer.Id, game.PlayerRoundDescriptions[activeplayer.Id].ActiveActionField);
                }
            }
            else
            {
                CompleteAction(game, activeplayer, messageManager);
            }
        }

        private static void ExecutePlaceBorderAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PlaceBorderAction castAction = (PlaceBorderAction)action;

            int maxamount = 0;

            // Repeatable placement starts from the borders in stock and lowers that to what each
            // cost entry allows, using integer division; the free borders are then added and the
            // total is capped at the stock. Example: 5 borders, cost Wood 1, Wood 3, FreeAmount 1
            // gives min(5, 3) + 1 = 4. A non-repeatable action allows only its free amount, capped
            // at the stock.
            if(castAction.Repeatable)
            {
                maxamount = activeplayer.Farm.RessourcePool.Borders;
                foreach (KeyValuePair<RessourceType, int> kvp in castAction.PayDictionary)
                {
                    if (activeplayer.Farm.RessourcePool.Ressources[kvp.Key] / kvp.Value < maxamount)
                        maxamount = activeplayer.Farm.RessourcePool.Ressources[kvp.Key] / kvp.Value;
                }
            }
            maxamount += castAction.FreeAmount;

            if (maxamount > activeplayer.Farm.RessourcePool.Borders)
                maxamount = activeplayer.Farm.RessourcePool.Borders;

            // With nothing to place the action is skipped and the chain continues without a reply.
            if(maxamount == 0)
            {
                DoFollowupAction(action, game, activeplayer, messageManager);
            }
            else
            {
                // FreePlaceAmount is kept so that CompletePlaceBorderAction charges only for
                // borders beyond the free ones.
                game.PlayerRoundDescriptions[activeplayer.Id].FreePlaceAmount = castAction.FreeAmount;
                game.PlayerRoundDescriptions[activeplayer.Id].ObjectMaxPlaceAmount = maxamount;
                game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete = action;
                game.PlayerRoundDescriptions[activeplayer.Id].ReplyType = ReplyType.BorderReply;

                messageManager.InteractionPlaceBorder(maxamount, castAction.PayDictionary, activeplayer.Id, castAction.FreeAmount);
            }

            
        }

        private static void ExecuteAddWorkerPerRoundAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            AddWorkerPerRoundAction castAction = (AddWorkerPerRoundAction)action;
            // Raises both the permanent count per round and the actions left in the current round,
            // so the extra worker can be used right away.
            activeplayer.WorkerPerRound += castAction.Amount;
            activeplayer.ActionsLeft += castAction.Amount;

            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        private static void ExecutePlayerEarnAnimalAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PlayerEarnAnimalAction castAction = (PlayerEarnAnimalAction)action;

            foreach (KeyValuePair<AnimalType, int> kvp in castAction.EarnedAnimals)
            {
                // Pool and statistics get the same amounts.
                activeplayer.Farm.RessourcePool.Animals[kvp.Key] += kvp.Value;
            }

            activeplayer.Stats.AddAnimals(castAction.EarnedAnimals);

            messageManager.DisplayPlayerEarnAnimals(castAction.EarnedAnimals, activeplayer.Id);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        private static void ExecutePlayerEarnRessourceAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PlayerEarnRessourceAction castAction = (PlayerEarnRessourceAction)action;

            foreach (KeyValuePair<RessourceType, int> kvp in castAction.Ressources)
            {
                // Pool and statistics get the same amounts.
                activeplayer.Farm.RessourcePool.Ressources[kvp.Key] += kvp.Value;
            }

            activeplayer.Stats.AddRessources(castAction.Ressources);

            messageManager.DisplayPlayerEarnRessource(castAction.Ressources, activeplayer.Id);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        private static void ExecuteActionFieldEarnBorderAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            ActionFieldEarnBorderAction castAction = (ActionFieldEarnBorderAction)action;
            // Like ActionFieldEarnRessource, this targets the field being refilled.
            ActionField field = game.ActionFields[game.FillPhaseActionField];
            field.RessourcePool.Borders += castAction.Amount;
            messageManager.DisplayActionFieldEarnBorder(castAction.Amount, field.ActionFieldType);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        private static void ExecutePlayerEarnFarmFieldsAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            // EarnFarmFieldsLeft is a game-wide stock; once it is zero the action is skipped and
            // the chain continues.
            if (game.EarnFarmFieldsLeft > 0)
            {
                game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete = action;
                game.PlayerRoundDescriptions[activeplayer.Id].ReplyType = ReplyType.DirectionReply;
                messageManager.InteractionEarnFarmFields(activeplayer.Id);
            }
            else
                DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Trough placement works like border placement, but on discounted prices and with the
        /// game-wide trough stock as the limit.
        /// </summary>
        private static void ExecutePlaceFutterTrogAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PlaceFutterTrogAction castAction = (PlaceFutterTrogAction)action;

            int maxamount = 0;

            // The discounted prices go into a copy, so the action's own PayDictionary keeps its
            // base prices; CompletePlaceFutterTrogAction applies the discount again from those.
            Dictionary<RessourceType, int> payDict = new Dictionary<RessourceType, int>(castAction.PayDictionary);

            foreach(KeyValuePair<RessourceType,int> kvp in castAction.PayDictionary)
            {
                int newvalue = kvp.Value;
                if (activeplayer.Discounts.ContainsKey(kvp.Key))
                {
                    newvalue -= activeplayer.Discounts[kvp.Key];
                    // A discount larger than the price brings the price to zero, never below.
                    if (newvalue < 0)
                        newvalue = 0;
                    payDict[kvp.Key] = newvalue;
                }
            }

            if (castAction.Repeatable)
            {
                maxamount = game.FutterTrogLeft;
                foreach (KeyValuePair<RessourceType, int> kvp in payDict)
                {
                    int checkvalue = kvp.Value;
                    // A free entry does not limit the count, and the check also keeps a zero price
                    // out of the division. Example: Wood 3 with a wood discount of 1 costs 2 each;
                    // with Wood 5 and FutterTrogLeft 4 the limit is 5 / 2 = 2.
                    if (checkvalue > 0 && activeplayer.Farm.RessourcePool.Ressources[kvp.Key] / checkvalue < maxamount)
                        maxamount = activeplayer.Farm.RessourcePool.Ressources[kvp.Key] / checkvalue;
                }
            }
            maxamount += castAction.FreeAmount;

            if (maxamount > game.FutterTrogLeft)
                maxamount = game.FutterTrogLeft;

            // Zero means nothing can be placed, so the chain continues without a reply.
            if (maxamount == 0)
            {
                DoFollowupAction(action, game, activeplayer, messageManager);
            }
            else
            {
                game.PlayerRoundDescriptions[activeplayer.Id].FreePlaceAmount = castAction.FreeAmount;
                game.PlayerRoundDescriptions[activeplayer.Id].ObjectMaxPlaceAmount = maxamount;
                game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete = action;
                game.PlayerRoundDescriptions[activeplayer.Id].ReplyType = ReplyType.FieldReply;

                messageManager.InteractionPlaceFutterTrog(maxamount, payDict, activeplayer.Id, castAction.FreeAmount);
            }
        }

        /// <summary>
        /// Like the other ActionField earn actions, this targets the field being refilled.
        /// </summary>
        private static void ExecuteActionFieldEarnAnimalAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            ActionFieldEarnAnimalAction castAction = (ActionFieldEarnAnimalAction)action;

            ActionField field = game.ActionFields[game.FillPhaseActionField];

            field.RessourcePool.Animals[castAction.AnimalType] += castAction.Amount;
            messageManager.DisplayActionFieldEarnAnimal(castAction.AnimalType, castAction.Amount, field.ActionFieldType);
            DoFollowupAction(action, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Works out how many stalls can be upgraded and asks the player to pick the fields.
        /// woodwithdiscount adds the wood discount to the wood held and is only used to test
        /// whether one unit can be paid.
        /// </summary>
        private static void ExecuteUpgradeStallAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            UpgradeStallAction castAction = (UpgradeStallAction)action;
            int woodwithdiscount = activeplayer.Farm.RessourcePool.Ressources[RessourceType.Wood] + (activeplayer.Discounts.ContainsKey(RessourceType.Wood) ? activeplayer.Discounts[RessourceType.Wood] : 0);
            
            // A non-repeatable upgrade allows one field; a repeatable one starts from zero and is
            // built from the cost entries.
            int maxamount = 1;

            if (castAction.Repeatable)
            {
                maxamount = 0;
                foreach (KeyValuePair<RessourceType, int> kvp in castAction.PayDictionary)
                {
                    // For a WoodOrStone cost, the counts affordable in wood and in stone are
                    // added, since either may pay each unit. Example: cost 2, Wood 5, Stone 4, no
                    // discounts gives 2 + 2 = 4.
                    if (kvp.Key == RessourceType.WoodOrStone)
                    {
                        int woodamount = 0;
                        int stoneamount = 0;
                        if (woodwithdiscount >= kvp.Value)
                        {
                            int checkvalue = kvp.Value;
                            if(activeplayer.Discounts.ContainsKey(RessourceType.Wood))
                            {
                                checkvalue -= activeplayer.Discounts[RessourceType.Wood];
                                if (checkvalue < 0)
                                    checkvalue = 0;
                            }
                            // A price discounted to zero stands for an unlimited count.
                            // int.MaxValue / 2 is used so that wood and stone together add up to
                            // at most int.MaxValue - 1 and the sum does not overflow.
                            woodamount = checkvalue == 0 ? int.MaxValue / 2 : activeplayer.Farm.RessourcePool.Ressources[RessourceType.Wood] / checkvalue;
                        }

                        // This test uses the undiscounted price and compares it with the maxamount
                        // reached so far, while the count itself uses the discounted price.
                        if (activeplayer.Farm.RessourcePool.Ressources[RessourceType.Stone] / kvp.Value > maxamount)
                        {
                            int checkvalue = kvp.Value;
                            if (activeplayer.Discounts.ContainsKey(RessourceType.Stone))
                            {
                                checkvalue -= activeplayer.Discounts[RessourceType.Stone];
                                if (checkvalue < 0)
                                    checkvalue = 0;
                            }
                            stoneamount = checkvalue == 0 ? int.MaxValue / 2 : activeplayer.Farm.RessourcePool.Ressources[RessourceType.Stone] / checkvalue;
                        }

                        maxamount = woodamount + stoneamount;
                    }
                    else
                    {
                        int checkvalue = kvp.Value;
                        if (activeplayer.Discounts.ContainsKey(kvp.Key))
                        {
                            checkvalue -= activeplayer.Discounts[kvp.Key];
                            if (checkvalue < 0)
                                checkvalue = 0;
                        }

                        // For other resources maxamount only grows, so it ends at the largest
                        // count that any one entry allows.
                        if (activeplayer.Farm.RessourcePool.Ressources[kvp.Key]/checkvalue > maxamount)
                            maxamount = activeplayer.Farm.RessourcePool.Ressources[kvp.Key] / checkvalue;
                    }
                }
            }

            // Fields that can be upgraded: every plain Stall, plus one each for an owned Kuhstall
            // and Schweinestall. The count caps maxamount.
            int stallamount = activeplayer.Farm.StallBuilt;
            if (activeplayer.Farm.Buildings.ContainsKey(BuildingType.Kuhstall))
                stallamount += 1;
            if (activeplayer.Farm.Buildings.ContainsKey(BuildingType.Schweinestall))
                stallamount += 1;

            
            if (maxamount > stallamount)
                maxamount = stallamount;

            // Even one upgrade has to be affordable, or the action is skipped. For WoodOrStone
            // that means stone or wood plus discount reaches the price; for other entries the raw
            // pool is compared with the undiscounted price.
            foreach (KeyValuePair<RessourceType,int> kvp in castAction.PayDictionary)
            {
                if(kvp.Key == RessourceType.WoodOrStone)
                {
                    if(activeplayer.Farm.RessourcePool.Ressources[RessourceType.Stone] < kvp.Value && woodwithdiscount < kvp.Value)
                    {
                        DoFollowupAction(action, game, activeplayer, messageManager);
                        return;
                    }
                }
                else
                {
                    if (activeplayer.Farm.RessourcePool.Ressources[kvp.Key] < kvp.Value)
                    {
                        DoFollowupAction(action, game, activeplayer, messageManager);
                        return;
                    }
                }
            }

            game.PlayerRoundDescriptions[activeplayer.Id].ObjectMaxPlaceAmount = maxamount;
            game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete = action;
            game.PlayerRoundDescriptions[activeplayer.Id].ReplyType = ReplyType.FieldReply;

            messageManager.InteractionUpgradeStall(castAction.BuildingType, castAction.PayDictionary, activeplayer.Id, maxamount);
        }

        /// <summary>
        /// Offers every building still in game.AvailableBuildings and waits for a
        /// BuildingTypeReply.
        /// </summary>
        private static void ExecuteChooseSpecialBuildingAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete = action;
            game.PlayerRoundDescriptions[activeplayer.Id].ReplyType = ReplyType.BuildingTypeReply;

            messageManager.InteractionChooseSpecialBuilding(game.AvailableBuildings, activeplayer.Id);
        }

        /// <summary>
        /// Waits for a FieldReply naming the field to build on; CompletePlaceBuildingAction checks
        /// that the field is free.
        /// </summary>
        private static void ExecutePlaceBuildingAction(IAction action, Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PlaceBuildingAction castAction = (PlaceBuildingAction)action;

            game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete = action;
            game.PlayerRoundDescriptions[activeplayer.Id].ReplyType = ReplyType.FieldReply;

            messageManager.InteractionPlaceBuilding(castAction.BuildingType, activeplayer.Id);
        }

        /// <summary>
        /// Second half of the interactive actions: called after the reply has been stored in the
        /// player's round description, and dispatches on the ActionToComplete that the Execute
        /// method set. A type without a case here throws, so every Execute method that waits for a
        /// reply needs a matching case.
        /// </summary>
        public static void CompleteAction(Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            switch (game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete.ActionType)
            {
                case ActionType.PlaceBorderAction:
                    CompletePlaceBorderAction(game, activeplayer, messageManager);
                    break;
                case ActionType.PlayerEarnFarmFields:
                    CompletePlayerEarnFarmFieldsAction(game, activeplayer, messageManager);
                    break;
                case ActionType.PlaceFutterTrog:
                    CompletePlaceFutterTrogAction(game, activeplayer, messageManager);
                    break;
                case ActionType.UpgradeStall:
                    CompleteUpgradeStallAction(game, activeplayer, messageManager);
                    break;
                case ActionType.ChooseSpecialBuilding:
                    CompleteChooseSpecialBuildingAction(game, activeplayer, messageManager);
                    break;
                case ActionType.PlaceBuilding:
                    CompletePlaceBuildingAction(game, activeplayer, messageManager);
                    break;
                case ActionType.PayRessource:
                    CompletePayRessourceAction(game, activeplayer, messageManager);
                    break;
                case ActionType.PlayerEarnChosenAnimal:
                    CompletePlayerEarnChosenAnimalAction(game, activeplayer, messageManager);
                    break;
                case ActionType.UpgradeWohnhuette:
                    CompleteUpgradeWohnhuetteAction(game, activeplayer, messageManager);
                    break;
                case ActionType.PayDifferentAnimal:
                    CompletePayDifferentAnimalAction(game, activeplayer, messageManager);
                    break;
                case ActionType.PlayerEarnChosenRessource:
                    CompletePlayerEarnChosenRessourceAction(game, activeplayer, messageManager);
                    break;
                case ActionType.Optional:
                    CompleteOptionalAction(game, activeplayer, messageManager);
                    break;
                case ActionType.PayChosenAnimalAction:
                    CompletePayChosenAnimalAction(game, activeplayer, messageManager);
                    break;
                case ActionType.MoveStallOrThrough:
                    CompleteMoveStallOrThroughAction(game, activeplayer, messageManager);
                    break;
                default:
                    throw new Exception("Action of type " + game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete + " not implemented.");
            }
        }

        /// <summary>
        /// SelectedObjIDs[0] is the field the stall or trough comes from and [1] is the field it
        /// goes to. A yes answer moves the trough, a no answer moves the building.
        /// </summary>
        private static void CompleteMoveStallOrThroughAction(Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            int stallInFieldId = game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs[0];
            int trogInFieldId = game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs[1];

            FarmField stallInField = activeplayer.Farm.FarmFields[stallInFieldId];
            FarmField trogInField = activeplayer.Farm.FarmFields[trogInFieldId];

            if (game.PlayerRoundDescriptions[activeplayer.Id].Answer)
            {
                stallInField.FutterTrog = false;
                trogInField.FutterTrog = true;
            }
            else
            {
                trogInField.Building = stallInField.Building;
                stallInField.Building = BuildingType.None;
            }

            messageManager.DisplayMoveStallOrThrough(activeplayer.Id, stallInField.Id, trogInField.Id, game.PlayerRoundDescriptions[activeplayer.Id].Answer);
            // The farm layout has changed, so capacities are rebuilt in the wrap-up, and
            // PreventAnimalLoss is set for that wrap-up, which keeps it through the clearing of
            // the round descriptions.
            game.PlayerRoundDescriptions[activeplayer.Id].RecalculateFarm = true;
            game.PlayerRoundDescriptions[activeplayer.Id].PreventAnimalLoss = true;
            // Follow-ups are read from the stored ActionToComplete, as this method has no action
            // of its own.
            DoFollowupAction(game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete, game, activeplayer, messageManager);
        }

        private static void CompletePayChosenAnimalAction(Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PayChosenAnimalAction castAction = (PayChosenAnimalAction)game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete;

            // Checks the amount again at payment time and throws if the chosen type no longer has
            // enough.
            if (activeplayer.Farm.RessourcePool.Animals[game.PlayerRoundDescriptions[activeplayer.Id].SelectedAnimal] < castAction.Amount)
                throw new Exception("Not enough Animals to pay:" + game.PlayerRoundDescriptions[activeplayer.Id].SelectedAnimal + ":" + castAction.Amount);

            activeplayer.Farm.RessourcePool.Animals[game.PlayerRoundDescriptions[activeplayer.Id].SelectedAnimal] -= castAction.Amount;

            PlayerController.RemoveNonexistentAnimals(game, activeplayer, messageManager);

            messageManager.DisplayPayAnimal(new Dictionary<AnimalType, int>() { { game.PlayerRoundDescriptions[activeplayer.Id].SelectedAnimal, castAction.Amount } }, activeplayer.Id, game.PlayerRoundDescriptions[activeplayer.Id].ActiveActionField);

            DoFollowupAction(castAction, game, activeplayer, messageManager);
        }

        /// <summary>
        /// A yes answer queues the optional action's follow-ups; a no answer continues with an
        /// empty OptionalAction, which skips those follow-ups but keeps the existing queue running.
        /// </summary>
        private static void CompleteOptionalAction(Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            OptionalAction castAction = (OptionalAction)game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete;

            if (game.PlayerRoundDescriptions[activeplayer.Id].Answer)
                DoFollowupAction(castAction, game, activeplayer, messageManager);
            else
                DoFollowupAction(new OptionalAction() { }, game, activeplayer, messageManager);
        }

        private static void CompletePlayerEarnChosenRessourceAction(Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PlayerEarnChosenRessourceAction castAction = (PlayerEarnChosenRessourceAction)game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete;
            
            // The chosen type is read from SelectedRessource, which the reply sets.
            activeplayer.Farm.RessourcePool.Ressources[game.PlayerRoundDescriptions[activeplayer.Id].SelectedRessource] += castAction.Amount;
            activeplayer.Stats.AddRessources(new Dictionary<RessourceType, int>() { { game.PlayerRoundDescriptions[activeplayer.Id].SelectedRessource ,castAction.Amount } });
            messageManager.DisplayPlayerEarnRessource(new Dictionary<RessourceType, int>() { { game.PlayerRoundDescriptions[activeplayer.Id].SelectedRessource ,castAction.Amount } },activeplayer.Id);

            DoFollowupAction(castAction, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Handles one pick per reply. While picks are missing it asks again with the remaining
        /// candidates, and ActionToComplete still points at this action. Once all picks are in, it
        /// pays Amount of each chosen type.
        /// </summary>
        private static void CompletePayDifferentAnimalAction(Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PayDifferentAnimalAction castAction = (PayDifferentAnimalAction)game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete;

            // Picking a type twice throws before it is recorded, so ChosenAnimals never holds
            // duplicates.
            if (castAction.ChosenAnimals.Contains(game.PlayerRoundDescriptions[activeplayer.Id].SelectedAnimal))
                throw new Exception("Cant choose same animal twice");

            castAction.ChosenAnimals.Add(game.PlayerRoundDescriptions[activeplayer.Id].SelectedAnimal);

            if (castAction.ChosenAnimals.Count < castAction.AnimalTypeAmount)
            {
                List<AnimalType> possibleAnimals = new List<AnimalType>();

                foreach (KeyValuePair<AnimalType, int> kvp in activeplayer.Farm.RessourcePool.Animals)
                {
                    if (kvp.Value >= castAction.Amount && !castAction.ChosenAnimals.Contains(kvp.Key))
                        possibleAnimals.Add(kvp.Key);
                }

                if (possibleAnimals.Count < castAction.AnimalTypeAmount - castAction.ChosenAnimals.Count)
                    throw new Exception("Not enough animals");

                messageManager.InteractionPlayerPayChosenAnimal(possibleAnimals, activeplayer.Id);
            }
            else
            {
                foreach(AnimalType animaltype in castAction.ChosenAnimals)
                {
                    activeplayer.Farm.RessourcePool.Animals[animaltype] -= castAction.Amount;
                }

                PlayerController.RemoveNonexistentAnimals(game, activeplayer, messageManager);

                // With DependentEarning, FollowUpActions[0] has to be a
                // PlayerEarnChosenAnimalAction. Its choices are replaced by the types that were
                // not paid. Example: paying Sheep and Pig leaves it offering Cow and Horse.
                if(castAction.DependentEarning)
                {
                    PlayerEarnChosenAnimalAction chosenaction = (PlayerEarnChosenAnimalAction)castAction.FollowUpActions[0];
                    chosenaction.AnimalTypes = new List<AnimalType>();
                    if (!castAction.ChosenAnimals.Contains(AnimalType.Sheep))
                        chosenaction.AnimalTypes.Add(AnimalType.Sheep);
                    if (!castAction.ChosenAnimals.Contains(AnimalType.Pig))
                        chosenaction.AnimalTypes.Add(AnimalType.Pig);
                    if (!castAction.ChosenAnimals.Contains(AnimalType.Cow))
                        chosenaction.AnimalTypes.Add(AnimalType.Cow);
                    if (!castAction.ChosenAnimals.Contains(AnimalType.Horse))
                        chosenaction.AnimalTypes.Add(AnimalType.Horse);
                }

                // The picks live on the action object, so they are reset before it can be used
                // again; a new empty list also leaves the list passed on unchanged.
                castAction.ChosenAnimals = new List<AnimalType>();
                DoFollowupAction(castAction, game, activeplayer, messageManager);
            }
        }

        /// <summary>
        /// Puts the chosen building on the Wohnhuette field and moves the player's Buildings entry
        /// from Wohnhuette to the new type on the same field id. Dictionary.Add throws if the
        /// player already owns that type.
        /// </summary>
        private static void CompleteUpgradeWohnhuetteAction(Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            UpgradeWohnhuetteAction castAction = (UpgradeWohnhuetteAction)game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete;

            activeplayer.Farm.FarmFields[game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs[0]].Building = castAction.BuildingType;
            activeplayer.Farm.Buildings.Remove(BuildingType.Wohnhuette);
            activeplayer.Farm.Buildings.Add(castAction.BuildingType, game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs[0]);
            // The building leaves the shared pool, so no other player can choose it.
            game.AvailableBuildings.Remove(castAction.BuildingType);
            game.PlayerRoundDescriptions[activeplayer.Id].RecalculateFarm = true;

            messageManager.DisplayUpgradeWohnhuette(castAction.BuildingType, activeplayer.Id, game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs[0]);

            // On-place actions are queued before DoFollowupAction appends this action's
            // follow-ups, so they run first.
            foreach (IAction onplaceaction in game.AllBuildings[castAction.BuildingType].OnPlaceActions)
            {
                game.PlayerRoundDescriptions[activeplayer.Id].EnqueuedActions.Add(onplaceaction);
            }

            DoFollowupAction(castAction, game, activeplayer, messageManager);
        }

        private static void CompletePlayerEarnChosenAnimalAction(Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PlayerEarnChosenAnimalAction castAction = (PlayerEarnChosenAnimalAction)game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete;

            activeplayer.Farm.RessourcePool.Animals[game.PlayerRoundDescriptions[activeplayer.Id].SelectedAnimal] += castAction.Amount;
            activeplayer.Stats.AddAnimals(new Dictionary<AnimalType, int>() { { game.PlayerRoundDescriptions[activeplayer.Id].SelectedAnimal, castAction.Amount } });
            messageManager.DisplayPlayerEarnAnimal(game.PlayerRoundDescriptions[activeplayer.Id].SelectedAnimal, activeplayer.Id, castAction.Amount);
            DoFollowupAction(castAction, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Works on a copy of the price list so that the action's PayDictionary stays as defined.
        /// </summary>
        private static void CompletePayRessourceAction(Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PayRessourceAction castAction = (PayRessourceAction)game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete;

            Dictionary<RessourceType, int> payDictionary = new Dictionary<RessourceType, int>();

            foreach(KeyValuePair<RessourceType,int> kvp in castAction.PayDictionary)
            {
                payDictionary[kvp.Key] = kvp.Value;
            }

            // The WoodOrStone amount moves to the resource that was chosen or picked
            // automatically. Example: {Stone 1, WoodOrStone 2} with wood chosen becomes {Stone 1,
            // Wood 2}.
            if (payDictionary.ContainsKey(RessourceType.WoodOrStone))
            {
                payDictionary[game.PlayerRoundDescriptions[activeplayer.Id].SelectedRessource] = payDictionary[RessourceType.WoodOrStone];
                payDictionary.Remove(RessourceType.WoodOrStone);
            }

            // Each discount lowers its entry by that amount, never below zero. Example: with a
            // wood discount of 1 the list above becomes {Stone 1, Wood 1}.
            foreach(KeyValuePair<RessourceType,int> kvp in activeplayer.Discounts)
            {
                if (payDictionary.ContainsKey(kvp.Key))
                {
                    payDictionary[kvp.Key] -= kvp.Value;
                    if (payDictionary[kvp.Key] < 0)
                        payDictionary[kvp.Key] = 0;
                }
            }

            // Checks and subtracts per entry and throws when a price exceeds the pool; the display
            // then receives the net amounts paid.
            foreach (KeyValuePair<RessourceType,int> kvp in payDictionary)
            {
                if (activeplayer.Farm.RessourcePool.Ressources[kvp.Key] < kvp.Value)
                    throw new Exception("Not enough Ressources to pay:" + kvp.Key + ":" + kvp.Value);

                activeplayer.Farm.RessourcePool.Ressources[kvp.Key] -= kvp.Value;
            }

            messageManager.DisplayPayRessource(payDictionary,activeplayer.Id, game.PlayerRoundDescriptions[activeplayer.Id].ActiveActionField);

            DoFollowupAction(castAction, game, activeplayer, messageManager);
        }

        private static void CompletePlaceBorderAction(Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PlaceBorderAction castAction = (PlaceBorderAction)game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete;

            // Each selected border is marked occupied and takes one border from the player's
            // stock.
            foreach (int borderid in game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs)
            {
                activeplayer.Farm.FarmFieldBorders[borderid].Occupied = true;
                activeplayer.Farm.RessourcePool.Borders--;
            }

            game.PlayerRoundDescriptions[activeplayer.Id].RecalculateFarm = true;
            // The id list is copied, so the message is not tied to SelectedObjIDs, which the
            // wrap-up clears.
            messageManager.DisplayPlaceBorders(activeplayer.Id, new List<int>(game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs));

            // Only borders beyond the free ones are paid, at the full price each, since no
            // discount is used here. Example: 3 placed, 1 free, Wood 1 each costs 2 wood. Zero or
            // less costs nothing.
            int usedamount = game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs.Count - game.PlayerRoundDescriptions[activeplayer.Id].FreePlaceAmount;
            if (usedamount > 0)
            {
                foreach (KeyValuePair<RessourceType, int> kvp in castAction.PayDictionary)
                {
                    activeplayer.Farm.RessourcePool.Ressources[kvp.Key] -= (kvp.Value * usedamount);
                }
            }

            DoFollowupAction(castAction, game, activeplayer, messageManager);
        }

        private static void CompletePlayerEarnFarmFieldsAction(Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PlayerEarnFarmFieldsAction castAction = (PlayerEarnFarmFieldsAction)game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete;

            // One fewer row is left in the game-wide stock.
            game.EarnFarmFieldsLeft -= 1;

            FarmController.AddFarmFieldRow(activeplayer.Farm, game.PlayerRoundDescriptions[activeplayer.Id].SelectedDirection,game);

            int updatedFieldId = -1;

            // The display receives the top-left field id for a left extension and the top-right
            // one for any other direction.
            if(game.PlayerRoundDescriptions[activeplayer.Id].SelectedDirection == BorderDirection.Left)
                updatedFieldId = activeplayer.Farm.LastTopLeftFieldId;
            else
                updatedFieldId = activeplayer.Farm.LastTopRightFieldId;

            messageManager.DisplayPlayerEarnFarmFieldsAction(activeplayer.Id, game.PlayerRoundDescriptions[activeplayer.Id].SelectedDirection, updatedFieldId);

            DoFollowupAction(castAction, game, activeplayer, messageManager);
        }

        private static void CompletePlaceFutterTrogAction(Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PlaceFutterTrogAction castAction = (PlaceFutterTrogAction)game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete;

            // Each selected field gets a trough and lowers the game-wide trough stock by one.
            foreach (int fieldid in game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs)
            {
                activeplayer.Farm.FarmFields[fieldid].FutterTrog = true;
                game.FutterTrogLeft -= 1;
            }

            game.PlayerRoundDescriptions[activeplayer.Id].RecalculateFarm = true;
            messageManager.DisplayPlaceFutterTrogs(activeplayer.Id, new List<int>(game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs));

            // Only troughs beyond the free ones are paid, with the discount taken per trough and
            // the total kept at zero or more. Example: price Wood 3, wood discount 1, 3 placed
            // with 1 free gives 2 × 3 − 2 × 1 = 4 wood.
            int usedamount = game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs.Count - game.PlayerRoundDescriptions[activeplayer.Id].FreePlaceAmount;
                if (usedamount > 0)
                {
                    foreach (KeyValuePair<RessourceType, int> kvp in castAction.PayDictionary)
                    {
                        int newvalue = kvp.Value * usedamount;
                        if(activeplayer.Discounts.ContainsKey(kvp.Key))
                        {
                            newvalue -= activeplayer.Discounts[kvp.Key]*usedamount;
                            if (newvalue < 0)
                                newvalue = 0;
                        }
                        activeplayer.Farm.RessourcePool.Ressources[kvp.Key] -= newvalue;
                    }
                }

            DoFollowupAction(castAction, game, activeplayer, messageManager);
        }

        /// <summary>
        /// Upgrades each selected field to the target building, keeps stall counts, the player's
        /// Buildings map and the shared available list in step, and pays once per field.
        /// </summary>
        private static void CompleteUpgradeStallAction(Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            UpgradeStallAction castAction = (UpgradeStallAction)game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete;

            
            foreach (int fieldid in game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs)
            {
                BuildingType oldbuilding = activeplayer.Farm.FarmFields[fieldid].Building;
                activeplayer.Farm.FarmFields[fieldid].Building = castAction.BuildingType;

                // A special building being replaced goes back into AvailableBuildings and leaves
                // the player's map; a plain Stall only lowers StallBuilt.
                if (oldbuilding != BuildingType.Stall)
                {
                    game.AvailableBuildings.Add(oldbuilding);
                    activeplayer.Farm.Buildings.Remove(oldbuilding);
                }
                else
                {
                    activeplayer.Farm.StallBuilt -= 1;
                }

                // A non-Stallung target is a single special building and goes into the Buildings
                // map; Add throws on a second field of the same type. A replaced Stall goes back
                // to the StallStallungLeft stock. A Stallung target only raises StallungenBuilt.
                if (castAction.BuildingType != BuildingType.Stallung)
                {
                    if(oldbuilding == BuildingType.Stall)
                    {
                        game.StallStallungLeft += 1;
                    }
                    activeplayer.Farm.Buildings.Add(castAction.BuildingType, fieldid);
                    game.AvailableBuildings.Remove(castAction.BuildingType);
                }
                else
                {
                    activeplayer.Farm.StallungenBuilt += 1;
                }

                // A WoodOrStone price cannot be settled here without a choice, so a
                // PayRessourceAction is put at the front of the queue for each field. It runs
                // before anything else queued, picks wood or stone or asks for it, and applies the
                // discount there.
                if(castAction.PayDictionary.ContainsKey(RessourceType.WoodOrStone))
                {
                    game.PlayerRoundDescriptions[activeplayer.Id].EnqueuedActions.Insert(0, new PayRessourceAction() { PayDictionary = castAction.PayDictionary });
                }
                else
                {
                    foreach(KeyValuePair<RessourceType,int> kvp in castAction.PayDictionary)
                    {
                        // Fixed prices are paid at once, per field, with each discount taken off
                        // and the result kept at zero or more.
                        int newvalue = kvp.Value;
                        if(activeplayer.Discounts.ContainsKey(kvp.Key))
                        {
                            newvalue -= activeplayer.Discounts[kvp.Key];
                            if (newvalue < 0)
                                newvalue = 0;
                        }
                        activeplayer.Farm.RessourcePool.Ressources[kvp.Key] -= newvalue;
                    }
                }
            }

            game.PlayerRoundDescriptions[activeplayer.Id].RecalculateFarm = true;
            messageManager.DisplayUpgradeStalls(castAction.BuildingType, activeplayer.Id, new List<int>(game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs));

            // On-place actions of the target type are queued after any inserted payments and
            // before this action's follow-ups.
            foreach (IAction onplaceaction in game.AllBuildings[castAction.BuildingType].OnPlaceActions)
            {
                game.PlayerRoundDescriptions[activeplayer.Id].EnqueuedActions.Add(onplaceaction);
            }

            DoFollowupAction(castAction, game, activeplayer, messageManager);
        }

        private static void CompleteChooseSpecialBuildingAction(Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            ChooseSpecialBuildingAction castAction = (ChooseSpecialBuildingAction)game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete;

            BuildingType selectedBuilding = game.PlayerRoundDescriptions[activeplayer.Id].SelectedBuilding;

            // For an Anlehnhaus choice, the placement step of the chosen building gets a
            // precondition requiring it to stand next to the Anlehnhaus. That step is either the
            // build action itself, when it is a PlaceBuilding, or each PlaceBuilding among its
            // follow-ups.
            if(castAction.Anlehnhaus)
            {
                IAction buildaction = game.AllBuildings[selectedBuilding].BuildAction;

                if(buildaction.ActionType == ActionType.PlaceBuilding)
                {
                    // The precondition is added to the action object held in game.AllBuildings, so
                    // it stays on that build action for every later use in this game.
                    buildaction.Preconditions.Add(new NextToBuildingPrecondition() { BuildingType = BuildingType.Anlehnhaus });
                }
                else
                {
                    foreach(IAction followupaction in buildaction.FollowUpActions)
                    {
                        if(followupaction.ActionType == ActionType.PlaceBuilding)
                        {
                            followupaction.Preconditions.Add(new NextToBuildingPrecondition() { BuildingType = BuildingType.Anlehnhaus });
                        }
                    }
                }
            }

            // The build action is queued ahead of this action's follow-ups, so the chosen
            // building's own steps run first.
            game.PlayerRoundDescriptions[activeplayer.Id].EnqueuedActions.Add(game.AllBuildings[selectedBuilding].BuildAction);

            messageManager.DisplayChooseSpecialBuilding(selectedBuilding, activeplayer.Id);
            DoFollowupAction(castAction, game, activeplayer, messageManager);
        }

        private static void CompletePlaceBuildingAction(Game game, Player activeplayer, IABVMessageManager messageManager)
        {
            PlaceBuildingAction castAction = (PlaceBuildingAction)game.PlayerRoundDescriptions[activeplayer.Id].ActionToComplete;

            FarmField selectedField = activeplayer.Farm.FarmFields[game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs[0]];

            // A field that already has a building is refused with an exception before anything
            // changes.
            if (selectedField.Building != BuildingType.None)
                throw new Exception("Cant place a building on another");

            selectedField.Building = castAction.BuildingType;

            // Plain stalls are counted and taken from the game-wide StallStallungLeft stock; any
            // other building is a single special building, recorded in the Buildings map and taken
            // from AvailableBuildings.
            if(castAction.BuildingType == BuildingType.Stall)
            {
                activeplayer.Farm.StallBuilt += 1;
                game.StallStallungLeft -= 1;
            }
            else
            {
                activeplayer.Farm.Buildings.Add(castAction.BuildingType, game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs[0]);
                game.AvailableBuildings.Remove(castAction.BuildingType);
            }
                
            activeplayer.Stats.AddBuilding(castAction.BuildingType);
            messageManager.DisplayPlaceBuilding(castAction.BuildingType, activeplayer.Id, game.PlayerRoundDescriptions[activeplayer.Id].SelectedObjIDs[0]);

            foreach (IAction onplaceaction in game.AllBuildings[castAction.BuildingType].OnPlaceActions)
            {
                game.PlayerRoundDescriptions[activeplayer.Id].EnqueuedActions.Add(onplaceaction);
            }

            // Capacities are rebuilt at once rather than through RecalculateFarm, so the queued
            // on-place actions and follow-ups already see the new building's capacity.
            FarmController.RecalculateAnimalCapacity(activeplayer.Farm, game, false);

            DoFollowupAction(castAction, game, activeplayer, messageManager);
        }
    }
}
