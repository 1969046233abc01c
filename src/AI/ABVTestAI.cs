/*
 * An automated player for the board game, implementing IabvAI, in which each Do* method reads the
 * Game and Player state and answers through the message manager. Each method sends at most one
 * request, and some send none when nothing fits. DoPlaceWorker walks a fixed priority list of
 * action fields and, if no rule matches, picks a random free gathering field. The placinganimals
 * flag is set by the breeding and action-done handlers and cleared by worker placement, and
 * ReactToAnimalPlacement reports it. PlaceAllPossible sends one animal placement per call, so the
 * turn or action only ends on a call where nothing more can be placed.
 */
using System;
using System.Collections.Generic;
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.Model;
using garvoVo.Logic.ABV.Model.Actions;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.AI
{
    public class ABVTestAI : IabvAI {

        /// <summary>
        /// True while the AI is placing animals, during the breeding phase or after an action.
        /// Worker placement resets it, and ReactToAnimalPlacement returns it.
        /// </summary>
        private bool placinganimals = false;

        public void DoBreedingPhase(Game game, Player player, IABVMessageManager messageManager) {
            placinganimals = true;
            // The end of the turn is requested only when PlaceAllPossible sent no placement,
            // meaning no unplaced animal fits any field.
            if (PlaceAllPossible(game, player, messageManager)) {
                messageManager.RequestEndTurn(player.Id);
            }
        }

        public void DoPlaceWorker(Game game, Player player, IABVMessageManager messageManager) {
            placinganimals = false;
            // The affordability check runs once and gates both special-building fields, which are
            // tried in order 1 then 2.
            bool buildingAvailable = AffordableBuilding(game, player) != BuildingType.None;
            if (buildingAvailable && game.ActionFields[ActionFieldType.Sondergebaeude1].OccupiedBy == Guid.Empty) {
                messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Sondergebaeude1);
            } else if (buildingAvailable && game.ActionFields[ActionFieldType.Sondergebaeude2].OccupiedBy == Guid.Empty) {
                messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Sondergebaeude2);
            } else if (player.Farm.StallBuilt > 0 && (player.Farm.RessourcePool.Ressources[RessourceType.Stone] > 5 || player.Farm.RessourcePool.Ressources[RessourceType.Wood] > 5) && game.ActionFields[ActionFieldType.Stallungen].OccupiedBy == Guid.Empty) {
                messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Stallungen);
            } else if (game.ActionFields[ActionFieldType.Erweitern].OccupiedBy == Guid.Empty && game.EarnFarmFieldsLeft > 0) {
                messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Erweitern);

            } else if (player.Farm.RessourcePool.Ressources[RessourceType.Wood] > 3 && game.ActionFields[ActionFieldType.Zaeune].OccupiedBy == Guid.Empty && player.Farm.RessourcePool.Borders > 0 && !Blocked(game, player, ActionFieldType.Zaeune)) {
                messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Zaeune);

            } else if (player.Farm.RessourcePool.Ressources[RessourceType.Wood] > 3 && game.ActionFields[ActionFieldType.Futtertrog].OccupiedBy == Guid.Empty && !Blocked(game, player, ActionFieldType.Futtertrog)) {
                messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Futtertrog);

            } else if (player.Farm.RessourcePool.Ressources[RessourceType.Stone] >= 3 && player.Farm.RessourcePool.Ressources[RessourceType.Reed] >= 1 && game.StallStallungLeft > 0 && game.ActionFields[ActionFieldType.Stallbau].OccupiedBy == Guid.Empty && !Blocked(game, player, ActionFieldType.Stallbau)) {
                messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Stallbau);

            } else if (game.StartPlayer != player.Id && game.ActionFields[ActionFieldType.StartspielerHolz].OccupiedBy == Guid.Empty) {
                messageManager.RequestPlaceWorker(player.Id, ActionFieldType.StartspielerHolz);

            } else if (player.Farm.RessourcePool.Ressources[RessourceType.Reed] < 1 && (game.ActionFields[ActionFieldType.Dorfteich].OccupiedBy == Guid.Empty || game.ActionFields[ActionFieldType.Baustoffe].OccupiedBy == Guid.Empty)) {
                // When reed is short, Baustoffe is preferred over Dorfteich whenever both are
                // free.
                if (game.ActionFields[ActionFieldType.Baustoffe].OccupiedBy == Guid.Empty) {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Baustoffe);
                } else {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Dorfteich);
                }

            } else if (player.Farm.RessourcePool.Ressources[RessourceType.Stone] < 3 && (game.ActionFields[ActionFieldType.Stein2].OccupiedBy == Guid.Empty || game.ActionFields[ActionFieldType.Stein1].OccupiedBy == Guid.Empty || game.ActionFields[ActionFieldType.Baustoffe].OccupiedBy == Guid.Empty)) {
                // When stone is short, fields are tried in the order Stein2, Baustoffe, Stein1.
                // The outer condition ensures at least one of them is free.
                if (game.ActionFields[ActionFieldType.Stein2].OccupiedBy == Guid.Empty) {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Stein2);
                } else if (game.ActionFields[ActionFieldType.Baustoffe].OccupiedBy == Guid.Empty) {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Baustoffe);
                } else {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Stein1);
                }
            } else {
                GetRandomFreeGatheringField(game, player, messageManager);
            }
        }

        /// <summary>
        /// Returns true if any action on the field has a precondition marked Blocking that
        /// evaluates false for this player. Preconditions that are not marked Blocking are ignored,
        /// so they never stop the AI from choosing the field.
        /// </summary>
        private bool Blocked(Game game, Player player, ActionFieldType fieldType) {
            foreach (IAction action in game.ActionFields[fieldType].OnUseAction) {
                // A null precondition list is treated as empty, so that action contributes
                // nothing.
                foreach (IPrecondition condition in action.Preconditions ?? new List<IPrecondition>()) {
                    if (condition.Blocking && !PreconditionController.EvaluatePrecondition(condition, game, player, true)) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the list of unoccupied fields, leaving out building, expansion, fence, wall,
        /// trough and stall fields, then requests one of them with uniform probability.
        /// </summary>
        private void GetRandomFreeGatheringField(Game game, Player player, IABVMessageManager messageManager) {
            List<ActionFieldType> freeFields = new List<ActionFieldType>();
            foreach (KeyValuePair<ActionFieldType, ActionField> pair in game.ActionFields) {
                if (pair.Key == ActionFieldType.Zaeune
                    || pair.Key == ActionFieldType.Mauern
                    || pair.Key == ActionFieldType.Erweitern
                    || pair.Key == ActionFieldType.Stallbau
                    || pair.Key == ActionFieldType.Futtertrog
                    || pair.Key == ActionFieldType.Stallungen
                    || pair.Key == ActionFieldType.Sondergebaeude1
                    || pair.Key == ActionFieldType.Sondergebaeude2) {
                    continue;
                }
                if (pair.Value.OccupiedBy != Guid.Empty) {
                    continue;
                }
                freeFields.Add(pair.Key);
            }

            Random random = new Random();
            // Random.Next(n) returns a value from 0 to n - 1, so any index in the list can be
            // chosen.
            messageManager.RequestPlaceWorker(player.Id, freeFields[random.Next(freeFields.Count)]);
        }

        public void DoActionDone(Game game, Player player, IABVMessageManager messageManager) {
            // Same flow as DoBreedingPhase, except that completion ends the action instead of the
            // turn.
            placinganimals = true;
            if (PlaceAllPossible(game, player, messageManager)) {
                messageManager.RequestEndAction(player.Id);
            }
        }

        /// <summary>
        /// Places the building on the first farm field, in dictionary enumeration order, that has
        /// no building. If every field is built on, no request is sent.
        /// </summary>
        public void DoPlaceBuilding(Game game, Player player, IABVMessageManager messageManager) {
            foreach (KeyValuePair<int, FarmField> pair in player.Farm.FarmFields) {
                if (pair.Value.Building == BuildingType.None) {
                    messageManager.RequestCompleteActionPlaceObject(player.Id, new List<int> { pair.Key });
                    break;
                }
            }
        }

        public void DoEarnFarmField(Game game, Player player, IABVMessageManager messageManager) {
            Random random = new Random();
            // Next(2) yields 0 or 1, so Left and Right each get an even chance.
            if (random.Next(2) < 1) {
                messageManager.RequestCompleteActionDirection(player.Id, BorderDirection.Left);
            } else {
                messageManager.RequestCompleteActionDirection(player.Id, BorderDirection.Right);
            }
        }

        /// <summary>
        /// Picks the first field without a trough. If all fields have one, nothing is sent.
        /// </summary>
        public void DoPlaceFutterTrog(Game game, Player player, IABVMessageManager messageManager) {
            foreach (KeyValuePair<int, FarmField> pair in player.Farm.FarmFields) {
                if (!pair.Value.FutterTrog) {
                    messageManager.RequestCompleteActionPlaceObject(player.Id, new List<int> { pair.Key });
                    break;
                }
            }
        }

        public void DoUpgradeStall(Game game, Player player, IABVMessageManager messageManager) {
            foreach (KeyValuePair<int, FarmField> pair in player.Farm.FarmFields) {
                // Any of the three stall kinds counts as upgradeable, and the first match in
                // enumeration order is chosen.
                if (pair.Value.Building == BuildingType.Stall || pair.Value.Building == BuildingType.Schweinestall || pair.Value.Building == BuildingType.Kuhstall) {
                    messageManager.RequestCompleteActionPlaceObject(player.Id, new List<int> { pair.Key });
                    break;
                }
            }
        }

        public void DoPayRessource(Game game, Player player, int amount, IABVMessageManager messageManager) {
            // Pays with whichever of wood or stone the player holds more of, with ties going to
            // wood. For example, 2 wood and 2 stone pays wood, and 1 wood and 3 stone pays stone.
            if (player.Farm.RessourcePool.Ressources[RessourceType.Wood] >= player.Farm.RessourcePool.Ressources[RessourceType.Stone]) {
                messageManager.RequestCompleteActionChooseRessource(player.Id, RessourceType.Wood);
            } else {
                messageManager.RequestCompleteActionChooseRessource(player.Id, RessourceType.Stone);
            }
        }

        public void DoOptional(Game game, Player player, IABVMessageManager messageManager) {
            // Detects whether the pending optional action is a special-building purchase by
            // looking for a CanAffordSpecialBuildingPrecondition among its preconditions.
            bool choosesBuilding = game.PlayerRoundDescriptions[player.Id].ActionToComplete.Preconditions.Exists(condition => condition is CanAffordSpecialBuildingPrecondition);
            // Accepts every optional action except a building purchase when no building is
            // affordable.
            messageManager.RequestCompleteActionOptional(player.Id, !choosesBuilding || AffordableBuilding(game, player) != BuildingType.None);
        }

        public bool ReactToAnimalPlacement() {
            return placinganimals;
        }

        public void DoChooseSpecialBuilding(Game game, Player player, IABVMessageManager messageManager) {
            messageManager.RequestCompleteActionChooseBuilding(player.Id, AffordableBuilding(game, player));
        }

        /// <summary>
        /// Returns the first type in AvailableBuildings order, Hofladen excluded, whose build
        /// preconditions all evaluate true, or None if there is none. Every precondition of a
        /// building is evaluated even after one has failed.
        /// </summary>
        private BuildingType AffordableBuilding(Game game, Player player) {
            foreach (BuildingType type in game.AvailableBuildings) {
                if (type == BuildingType.Hofladen) {
                    continue;
                }
                Building building = game.AllBuildings[type];
                bool possible = true;
                foreach (IPrecondition condition in building.BuildAction.Preconditions) {
                    bool result = PreconditionController.EvaluatePrecondition(condition, game, player, true);
                    if (!result) {
                        possible = false;
                    }
                }
                if (possible) {
                    return type;
                }
            }
            return BuildingType.None;
        }

        /// <summary>
        /// Chooses the offered type the player owns fewest of. The strict comparison keeps the
        /// earlier type on ties. With sheep 2, pig 1 and cow 1 offered in that order, pig is
        /// chosen. An empty list yields Sheep.
        /// </summary>
        public void DoPlayerEarnChosenAnimal(Game game, Player player, List<AnimalType> animalTypes, IABVMessageManager messageManager) {
            int count = Int32.MaxValue;
            AnimalType choiceType = AnimalType.Sheep;
            foreach (AnimalType type in animalTypes) {
                if (player.Farm.RessourcePool.Animals[type] < count) {
                    count = player.Farm.RessourcePool.Animals[type];
                    choiceType = type;
                }
            }
            messageManager.RequestCompleteActionChooseAnimal(player.Id, choiceType);
        }

        public void DoUpgradeWohnhuette(Game game, Player player, IABVMessageManager messageManager) {
            foreach (KeyValuePair<int, FarmField> pair in player.Farm.FarmFields) {
                if (pair.Value.Building == BuildingType.Wohnhuette) {
                    messageManager.RequestCompleteActionPlaceObject(player.Id, new List<int> { pair.Key });
                    break;
                }
            }
        }

        /// <summary>
        /// Chooses the offered type the player owns most of, again keeping the earlier type on
        /// ties. A type with zero animals is never picked, so if every offered type has zero, or
        /// the list is empty, None is sent.
        /// </summary>
        public void DoPlayerPayChosenAnimal(Game data, Player player, List<AnimalType> animalTypes, IABVMessageManager messageManager) {
            AnimalType choiceType = AnimalType.None;
            int count = 0;
            foreach (AnimalType type in animalTypes) {
                if (player.Farm.RessourcePool.Animals[type] > count) {
                    count = player.Farm.RessourcePool.Animals[type];
                    choiceType = type;
                }
            }
            messageManager.RequestCompleteActionChooseAnimal(player.Id, choiceType);
        }

        /// <summary>
        /// Looks for an empty field that is closest to being enclosed and puts one border on it. A
        /// side counts as open when its border is unoccupied and the field beyond it is missing or
        /// has no building.
        /// </summary>
        public void DoPlaceBorders(Game game, Player player, IABVMessageManager messageManager) {
            // The start value of 4, with the strict comparison below, means a field with all four
            // sides open is never chosen, and the first field found wins ties.
            int borderCount = 4;
            Dictionary<int, FarmField> fields = player.Farm.FarmFields;
            FarmField target = null;
            foreach (KeyValuePair<int, FarmField> pair in player.Farm.FarmFields) {
                if (pair.Value.Building != BuildingType.None) {
                    continue;
                }
                int newBorderCount = 0;
                // The neighbour across the top border. GetOtherFarmField is given the field
                // dictionary and its result may be null, which counts the same as an empty
                // neighbour.
                FarmField field = player.Farm.FarmFieldBorders[pair.Value.FarmFieldBorders[BorderDirection.Top]].GetOtherFarmField(pair.Value, fields);

                if (!player.Farm.FarmFieldBorders[pair.Value.FarmFieldBorders[BorderDirection.Top]].Occupied &&
                    (field == null || field.Building == BuildingType.None))
                    newBorderCount++;
                field = player.Farm.FarmFieldBorders[pair.Value.FarmFieldBorders[BorderDirection.Left]].GetOtherFarmField(pair.Value, fields);
                if (!player.Farm.FarmFieldBorders[pair.Value.FarmFieldBorders[BorderDirection.Left]].Occupied &&
                    (field == null || field.Building == BuildingType.None))
                    newBorderCount++;
                field = player.Farm.FarmFieldBorders[pair.Value.FarmFieldBorders[BorderDirection.Right]].GetOtherFarmField(pair.Value, fields);
                if (!player.Farm.FarmFieldBorders[pair.Value.FarmFieldBorders[BorderDirection.Right]].Occupied &&
                    (field == null || field.Building == BuildingType.None))
                    newBorderCount++;
                field = player.Farm.FarmFieldBorders[pair.Value.FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(pair.Value, fields);
                if (!player.Farm.FarmFieldBorders[pair.Value.FarmFieldBorders[BorderDirection.Bottom]].Occupied &&
                    (field == null || field.Building == BuildingType.None))
                    newBorderCount++;
                // Example: top occupied, a building to the left, right and bottom open gives 2.
                // That field replaces a previous best of 3, but a later field with 2 does not
                // replace it.
                if (newBorderCount > 0 && newBorderCount < borderCount) {
                    borderCount = newBorderCount;
                    target = pair.Value;
                }
            }
            if (target != null) {
                foreach (KeyValuePair<BorderDirection, int> pair in target.FarmFieldBorders) {
                    FarmField farmField = player.Farm.FarmFieldBorders[pair.Value].GetOtherFarmField(target, fields);
                    // && binds tighter than ||, so a side is skipped when its neighbour has a
                    // building or its border is already occupied. This is exactly the opposite of
                    // the counting test above.
                    if (farmField != null && farmField.Building != BuildingType.None ||
                         player.Farm.FarmFieldBorders[pair.Value].Occupied)
                        continue;
                    // The request carries the border index, not a field index, and only the first
                    // open side is placed per call.
                    messageManager.RequestCompleteActionPlaceObject(player.Id, new List<int> { pair.Value });
                    return;
                }
            } else {
                // No empty field has between 1 and 3 open sides, so the AI ends border placement.
                messageManager.RequestCompleteActionDone(player.Id);
            }
        }

        /// <summary>
        /// Sends at most one placement and returns false if it did, or returns true when no
        /// unplaced animal type fits any field.
        /// </summary>
        private bool PlaceAllPossible(Game game, Player player, IABVMessageManager messageManager) {
            Dictionary<AnimalType, int> unplaced = PlayerController.GetUnplacedAnimals(player);
            // The keys are copied so the loop does not enumerate the dictionary it writes to.
            List<AnimalType> keys = new List<AnimalType>(unplaced.Keys);
            foreach (AnimalType key in keys) {
                foreach (KeyValuePair<int, FarmField> pair in player.Farm.FarmFields) {
                    // Free capacity reserved for this type comes first. Only when that is zero is
                    // the field's capacity for any animal type used instead.
                    int notPlaced = pair.Value.UnusedFieldAnimalCapacity(key);
                    if (notPlaced == 0) {
                        notPlaced = pair.Value.UnusedFieldAnimalCapacity(AnimalType.Any);
                    }
                    if (notPlaced > 0) {
                        // The amount is capped at the animals still unplaced. For example, 3 sheep
                        // against a capacity of 5 places 3, while 7 sheep against a capacity of 5
                        // places 5 and leaves the rest for later calls.
                        if (unplaced[key] < notPlaced) {
                            notPlaced = unplaced[key];
                            messageManager.RequestPlaceAnimal(player.Id, key, notPlaced, pair.Key);
                            unplaced[key] -= notPlaced;
                            return false;
                        }
                        messageManager.RequestPlaceAnimal(player.Id, key, notPlaced, pair.Key);
                        unplaced[key] -= notPlaced;
                        return false;
                    }
                }

            }
            return true;
        }
    }
}
