/*
 * Decides whether a game precondition holds for the active player, and can stop an action when a
 * blocking precondition fails. EvaluatePrecondition reads the precondition's PreconditionType and
 * sends it to one private evaluator. Each evaluator casts the precondition to its concrete type
 * when it needs extra data, then reads the player's farm, the game state or the action field
 * currently being filled, and returns a bool. Evaluators change nothing, except the border check,
 * which works on its own copy of a dictionary. The special-building check calls back into
 * EvaluatePrecondition in checking mode to test every building's own build preconditions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.ABV.Model;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.Controllers
{
    /// <summary>
    /// Static dispatcher holding no state of its own, so every result depends only on the Game and
    /// Player passed in at the time of the call.
    /// </summary>
    public static class PreconditionController
    {
        /// <summary>
        /// Evaluates a predefined precondition by its enum value.
        /// </summary>
        /// <param name="precondition"> The precondition </param>
        /// <param name="game"> The complete game </param>
        /// <param name="activePlayer"> The active player</param>
        /// <param name="justchecking"> Boolean value for just checking the precondition, if set to true preconditions won't throw an exception for blocking preconditions </param>
        /// <returns></returns>
        public static bool EvaluatePrecondition(IPrecondition precondition, Game game, Model.Player activePlayer, bool justchecking)
        {
            // Starts false, so only a case that positively validates can turn it true; the default
            // case throws before this value could be used.
            bool validated = false;

            // Each case needs the concrete precondition class to match the enum value; the
            // evaluators cast directly, so a mismatched pair throws InvalidCastException instead
            // of returning false.
            switch (precondition.PreconditionType)
            {
                case PreconditionType.MinBorder: validated = EvaluateMinBorderPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.MinRessource: validated = EvaluateMinRessourcePrecondition(precondition, game, activePlayer); break;
                case PreconditionType.MaxRessource: validated = EvaluateMaxRessourcePrecondition(precondition, game, activePlayer); break;
                case PreconditionType.EmptySpace: validated = EvaluateEmptySpacePrecondition(precondition, game, activePlayer); break;
                case PreconditionType.StallStallungLeft: validated = EvaluateStallStallungLeftPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.FreeFutterTrog: validated = EvaluateFreeFutterTrogPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.MaxRessourceOnField: validated = EvaluateMaxRessourceOnFieldPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.MinRessourceOnField: validated = EvaluateMinRessourceOnFieldPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.MaxAnimalOnField: validated = EvaluateMaxAnimalOnFieldPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.MinAnimalOnField: validated = EvaluateMinAnimalOnFieldPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.BuiltStall: validated = EvaluateBuiltStallPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.CanAffordSpecialBuilding: validated = EvaluateCanAffordSpecialBuildingPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.BuiltWohnhuette: validated = EvaluateBuiltWohnhuettePrecondition(precondition, game, activePlayer); break;
                case PreconditionType.UnusedFarmfield: validated = EvaluateUnusedFarmfieldPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.BuildableFarmfield: validated = EvaluateBuildableFarmfieldPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.MinAnimalAmount: validated = EvaluateMinAnimalAmountPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.MinFutterTrog: validated = EvaluateMinFutterTrogPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.InRoadRow: validated = EvaluateInRoadRowPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.NextToBuilding: validated = EvaluateNextToBuildingPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.MinRoundIndex: validated = EvaluateMinRoundIndexPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.MaxRoundIndex: validated = EvaluateMaxRoundIndexPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.UnusedFarmfieldAsNeighbour: validated = EvaluateUnusedFarmfieldAsNeighbourPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.FinalRound: validated = EvaluateFinalRoundPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.RowEmptySpace: validated = EvaluateRowEmptySpacePrecondition(precondition, game, activePlayer); break;
                case PreconditionType.OwnBuilding: validated = EvaluateOwnBuildingPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.MinAnimalOfMultipleTypes: validated = EvaluateMinAnimalOfMultipleTypesPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.AnimalBirth: validated = EvaluateAnimalBirthPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.GamePhase: validated = EvaluateGamePhasePrecondition(precondition, game, activePlayer); break;
                case PreconditionType.StallOrThrough: validated = EvaluateStallOrThroughPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.FreeFutterTrogField: validated = EvaluateFreeFutterTrogFieldPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.FreeBorderSpace: validated = EvaluateFreeBorderSpacePrecondition(precondition, game, activePlayer); break;
                case PreconditionType.UnbuiltFuttertrog: validated = EvaluateUnbuiltFuttertrogPrecondition(precondition, game, activePlayer); break;
                case PreconditionType.OnUnbuiltFuttertrog: validated = EvaluateOnUnbuiltFuttertrogPrecondition(precondition, game, activePlayer); break;
                // Matches a field with no building, outside the middle row, that lacks a left or a
                // right neighbour, meaning it sits at either end of its row.
                case PreconditionType.EmptyCorner: validated = activePlayer.Farm.FarmFields.Values.Any(field => field.Building == BuildingType.None && field.RowType != RowType.Middle && (field.LeftNeighbour(activePlayer.Farm) == null || field.RightNeighbour(activePlayer.Farm) == null)); break;
                // An unrecognised type throws even when justchecking is true, because that flag
                // only covers blocking failures below.
                default: throw new Exception("Unknown Precondition:" + precondition.PreconditionType);
            }
            // Throws only when all three hold: the check failed, the precondition is marked
            // Blocking, and the caller is not just checking. A failed non-blocking precondition,
            // or any failure in checking mode, returns false instead.
            if (!validated && precondition.Blocking && !justchecking)
            {
                throw new Exception("Precondition: "+ precondition.PreconditionType + " Blocked!");
            }
            // Reached only when validated is true, or when the failure was allowed to pass by the
            // check above.
            return validated;
        }

        /// <summary>
        /// Like the unbuilt-Futtertrog check, but narrowed to the chosen field while a building is
        /// being placed.
        /// </summary>
        private static bool EvaluateOnUnbuiltFuttertrogPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            // When the pending action is not a PlaceBuildingAction there is no chosen target
            // field, so the test widens to any field of the farm.
            if (!(game.PlayerRoundDescriptions[activePlayer.Id].ActionToComplete is Model.Actions.PlaceBuildingAction))
                return EvaluateUnbuiltFuttertrogPrecondition(precondition, game, activePlayer);

            // Takes the first selected object ID as the target field key. The selection must hold
            // at least one entry and the ID must exist in FarmFields, or the list or dictionary
            // indexer throws.
            var selectedField = game.PlayerRoundDescriptions[activePlayer.Id].SelectedObjIDs[0];
            var farmfield = activePlayer.Farm.FarmFields[selectedField];

            // The target qualifies only if it already has a Futtertrog and no building stands on
            // it.
            return farmfield.FutterTrog && farmfield.Building == BuildingType.None;
        }

        /// <summary>
        /// True as soon as one field has a Futtertrog but no building; an empty field collection
        /// yields false.
        /// </summary>
        private static bool EvaluateUnbuiltFuttertrogPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            foreach (var farmfield in activePlayer.Farm.FarmFields.Values )
            {
                if (farmfield.FutterTrog && farmfield.Building == BuildingType.None)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// True when at least one border is neither occupied nor touching a field that has a
        /// building.
        /// </summary>
        private static bool EvaluateFreeBorderSpacePrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            // Copies the border dictionary so the removals below never change the farm's own
            // borders.
            var allVacantBorders = new Dictionary<int, FarmFieldBorder>(activePlayer.Farm.FarmFieldBorders);

            foreach (var farmfield in activePlayer.Farm.FarmFields.Values)
            {
                if (farmfield.Building != BuildingType.None)
                {
                    // Removes all four border IDs of a built field. Dictionary.Remove returns
                    // false for a missing key, so a border shared by two built neighbours is
                    // harmlessly removed twice.
                    allVacantBorders.Remove(farmfield.FarmFieldBorders[BorderDirection.Top]);
                    allVacantBorders.Remove(farmfield.FarmFieldBorders[BorderDirection.Bottom]);
                    allVacantBorders.Remove(farmfield.FarmFieldBorders[BorderDirection.Left]);
                    allVacantBorders.Remove(farmfield.FarmFieldBorders[BorderDirection.Right]);
                }
            }

            // Whatever is left touches no built field. For example, with borders 1 to 4 around a
            // built field and border 5 elsewhere unoccupied, only 5 remains and the result is
            // true.
            foreach (var freeBorder in allVacantBorders.Values)
            {
                if (!freeBorder.Occupied)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true as soon as any field has no Futtertrog; it counts nothing and ignores
        /// buildings.
        /// </summary>
        private static bool EvaluateFreeFutterTrogFieldPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            foreach( var farmfield in activePlayer.Farm.FarmFields.Values)
            {
                if (!farmfield.FutterTrog)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Met by either kind of animal housing: a stall built on the farm, or any field carrying a
        /// Futtertrog.
        /// </summary>
        private static bool EvaluateStallOrThroughPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            // The stall counter is checked first and ends the check early; the field scan runs
            // only when StallBuilt is zero or below.
            if (activePlayer.Farm.StallBuilt > 0)
                return true;

            foreach(var farmfield in activePlayer.Farm.FarmFields.Values )
            {
                if (farmfield.FutterTrog)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Holds only when the game is in exactly the phase stored on the precondition.
        /// </summary>
        private static bool EvaluateGamePhasePrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            var gphasePrecondition = (GamePhasePrecondition)precondition;
            return game.GamePhase == gphasePrecondition.Phase;
        }

        private static bool EvaluateAnimalBirthPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            var abPrecondition = (AnimalBirthPrecondition)precondition;

            // Compares the pool count of the precondition's animal type against the player's own
            // reproduction threshold, so different players can face different minimums. The animal
            // type must be a key of Animals.
            return activePlayer.Farm.RessourcePool.Animals[abPrecondition.AnimalType] >= activePlayer.MinAnimalToReproduce;
        }

        /// <summary>
        /// Counts in one of two ways, chosen by SingleFromDifferenTypes. With types Pig and Cow
        /// holding 3 and 0 animals, the per-type mode counts 1 (only Pig has any), while the
        /// summing mode counts 3. Both results are then compared with Amount.
        /// </summary>
        private static bool EvaluateMinAnimalOfMultipleTypesPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            var gPrecondition = (MinAnimalOfMultipleTypesPrecondition)precondition;
            int count = 0;

            foreach( var type in gPrecondition.AnimalTypes)
            {
                if( gPrecondition.SingleFromDifferenTypes )
                {
                    // In per-type mode each listed type adds at most one, whatever its count, so
                    // Amount here means how many distinct types must be present.
                    if (activePlayer.Farm.RessourcePool.Animals[type] > 0)
                        count++;
                }
                else
                {
                    count+=activePlayer.Farm.RessourcePool.Animals[type];
                }
            }

            // If AnimalTypes is empty, count stays 0, so the result is true only when Amount is
            // zero or less.
            return count >= gPrecondition.Amount;
        }

        private static bool EvaluateOwnBuildingPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            var ownbuildingPrecondition = (OwnBuildingPrecondition)precondition;

            // Checks ownership through the Buildings dictionary's keys alone, which is the same
            // dictionary the neighbour checks use to find where a building stands.
            return activePlayer.Farm.Buildings.ContainsKey(ownbuildingPrecondition.BuildingType);
        }
        
        /// <summary>
        /// True if some field without a building lies in one of the rows listed on the
        /// precondition. An empty RowTypes list always yields false.
        /// </summary>
        private static bool EvaluateRowEmptySpacePrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            var esPrecondition = (RowEmptySpacePrecondition)precondition;
            bool valid = false;

            foreach (var @field in activePlayer.Farm.FarmFields.Values)
            {
                if (@field.Building == BuildingType.None && esPrecondition.RowTypes.Contains(@field.RowType))
                {
                    valid = true;
                    break;
                }
            }

            return valid;
        }

        /// <summary>
        /// Compares the final round index with the current round by exact equality, so it is false
        /// both before and after that round.
        /// </summary>
        private static bool EvaluateFinalRoundPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            return game.FinalRoundIndex == game.CurrentRound;
        }

        /// <summary>
        /// Finds the field where the named building stands and asks whether that field has an
        /// unused neighbour.
        /// </summary>
        private static bool EvaluateUnusedFarmfieldAsNeighbourPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            var unpextPrecondition = (UnusedFarmfieldAsNeighbourPrecondition)precondition;

            // The indexer throws KeyNotFoundException if the player does not own the named
            // building, so an ownership check has to come first when that can happen.
            var farmfieldIndex = activePlayer.Farm.Buildings[unpextPrecondition.BuildingType];

            var farmfield = activePlayer.Farm.FarmFields[farmfieldIndex];

            return farmfield.HasUnusedNeighbour(activePlayer.Farm);
        }

        /// <summary>
        /// Inclusive upper bound: with Index 5 the precondition holds in round 5 and fails from
        /// round 6 on.
        /// </summary>
        private static bool EvaluateMaxRoundIndexPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            var baPrecondition = (MaxRoundIndexPrecondition)precondition;

            return game.CurrentRound <= baPrecondition.Index;
        }

        private static bool EvaluateMinRoundIndexPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            var baPrecondition = (MinRoundIndexPrecondition)precondition;
            var round = game.CurrentRound;

            // During the two BeforeFill phases the check looks one round ahead. For example, in
            // round 3 during BeforeFill1 with Index 4, round becomes 4 and 4 >= 4 passes. The same
            // state in any other phase fails.
            if (game.GamePhase == GamePhase.BeforeFill1 || game.GamePhase == GamePhase.BeforeFill2)
                round++;

            return round >= baPrecondition.Index;
        }

        /// <summary>
        /// Uses two different rules depending on the pending action. While placing a building it
        /// checks whether the chosen field touches the named building. Otherwise it checks whether
        /// the named building's own field has an unused neighbour.
        /// </summary>
        private static bool EvaluateNextToBuildingPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            var baPrecondition = (NextToBuildingPrecondition)precondition;

            // In this non-placing branch the named building must be in the player's Buildings
            // dictionary, or the lookup throws.
            if (!(game.PlayerRoundDescriptions[activePlayer.Id].ActionToComplete is Model.Actions.PlaceBuildingAction))
                return activePlayer.Farm.FarmFields[activePlayer.Farm.Buildings[baPrecondition.BuildingType]].HasUnusedNeighbour(activePlayer.Farm);

            // The placement target is the first selected ID, as in the other selection-based
            // checks.
            var farmfieldIndex = game.PlayerRoundDescriptions[activePlayer.Id].SelectedObjIDs[0];

            var farmfield = activePlayer.Farm.FarmFields[farmfieldIndex];

            // Check Top Neighbour
            if (farmfield.TopNeighbour(activePlayer.Farm) != null &&
               farmfield.TopNeighbour(activePlayer.Farm).Building == baPrecondition.BuildingType)
            {
                // Each neighbour accessor is called twice: first for the null test, which covers a
                // field on the farm's edge, then to read its building.
                return true;
            }

            // Check Left Neighbour
            if (farmfield.LeftNeighbour(activePlayer.Farm) != null &&
               farmfield.LeftNeighbour(activePlayer.Farm).Building == baPrecondition.BuildingType)
            {
                return true;
            }

            // Check Right Neighbour
            if (farmfield.RightNeighbour(activePlayer.Farm) != null &&
               farmfield.RightNeighbour(activePlayer.Farm).Building == baPrecondition.BuildingType)
            {
                return true;
            }

            // Check Bottom Neighbour
            if (farmfield.BottomNeighbour(activePlayer.Farm) != null &&
               farmfield.BottomNeighbour(activePlayer.Farm).Building == baPrecondition.BuildingType)
            {
                return true;
            }

            // Reached only when none of the four neighbours, whether present or not, carries the
            // requested building type.
            return false;
        }

        /// <summary>
        /// Reads the first selected ID without checking the pending action type, so a selection
        /// must already exist whenever this runs. It passes only for a field in the Bottom row.
        /// </summary>
        private static bool EvaluateInRoadRowPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            var farmfieldIndex = game.PlayerRoundDescriptions[activePlayer.Id].SelectedObjIDs[0];

            var farmfield = activePlayer.Farm.FarmFields[farmfieldIndex];

            return farmfield.RowType == RowType.Bottom;
        }

        /// <summary>
        /// Evaluates precondition min futtertrog
        /// </summary>
        /// <param name="precondition"></param>
        /// <param name="game"></param>
        /// <param name="activePlayer"></param>
        /// <returns></returns>
        private static bool EvaluateMinFutterTrogPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            // Counts every field carrying a Futtertrog, built on or not, and compares the total
            // with the required amount.
            var mfPrecondition = (MinFutterTrogPrecondition)precondition;

            int count = 0;
            foreach( var farmfield in activePlayer.Farm.FarmFields.Values)
            {
                if (farmfield.FutterTrog)
                    count++;
            }

            return count >= mfPrecondition.Amount;
        }

        /// <summary>
        /// Evaulates precondition min animal amount
        /// </summary>
        /// <param name="precondition"></param>
        /// <param name="game"></param>
        /// <param name="activePlayer"></param>
        /// <returns></returns>
        private static bool EvaluateMinAnimalAmountPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            var maaPrecondition = (MinAnimalAmountPrecondition)precondition;
            
            // Every listed animal type must meet its own minimum among placed animals, not among
            // those in the resource pool. An empty Animals map passes vacuously, since All returns
            // true.
            return maaPrecondition.Animals.All(animaltype => activePlayer.Farm.PlacedAnimals[animaltype.Key] >= animaltype.Value);
        }

        /// <summary>
        /// Evalutes precondition buildable farmfield
        /// </summary>
        /// <param name="precondition"></param>
        /// <param name="game"></param>
        /// <param name="activePlayer"></param>
        /// <returns></returns>
        private static bool EvaluateBuildableFarmfieldPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            // Gives the same result as the empty-space check: true when any field lacks a
            // building.
            bool isBuildable = false;
            foreach( var farmfield in activePlayer.Farm.FarmFields.Values)
            {
                if (farmfield.Building == BuildingType.None)
                {
                    isBuildable = true;
                    break;
                }
            }

            return isBuildable;
        }

        /// <summary>
        /// Evaluates precondition unused farmfield
        /// </summary>
        /// <param name="precondition"></param>
        /// <param name="game"></param>
        /// <param name="activePlayer"></param>
        /// <returns></returns>
        private static bool EvaluateUnusedFarmfieldPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            // A field counts only if all four conditions hold. A field with no building but
            // holding a Futtertrog, or belonging to a pasture, is not counted.
            var ufPrecondition = (UnusedFarmfieldPrecondition)precondition;

            int amount = 0;
            foreach (var field in activePlayer.Farm.FarmFields.Values )
            {
                if (field.Building == BuildingType.None && // Empty
                    field.PastureId == -1 && // No pasture
                    !field.FutterTrog && // no futtertrog
                    field.CurrentAnimalsPresent.Count == 0) // no animals
                    amount++;
            }


            // With Amount 2 and exactly two fields meeting all four conditions, the result is
            // true; with one such field it is false.
            return amount >= ufPrecondition.Amount;
        }

        private static bool EvaluateBuiltWohnhuettePrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            // Ownership is read from the Buildings dictionary keys, as in the general own-building
            // check.
            return activePlayer.Farm.Buildings.ContainsKey(BuildingType.Wohnhuette);
        }

        /// <summary>
        /// Evaluates precondition min border
        /// </summary>
        /// <param name="precondition"></param>
        /// <param name="game"></param>
        /// <param name="activePlayer"></param>
        /// <returns></returns>
        private static bool EvaluateMinBorderPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            var borderPrecondition = (MinBorderPrecondition)precondition;

            // Compares loose border pieces in the player's resource pool, not borders already
            // placed on the farm.
            return activePlayer.Farm.RessourcePool.Borders >= borderPrecondition.Amount;
        }

        /// <summary>
        /// Evaluates precondition max ressource
        /// </summary>
        /// <param name="precondition"></param>
        /// <param name="activePlayer"></param>
        /// <returns></returns>
        private static bool EvaluateMaxRessourcePrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            // Discounts are not applied here, unlike the minimum-resource check.
            var mrPrecondition = (MaxRessourcePrecondition)precondition;

            // WoodOrStone requires both Wood and Stone to be at or below the limit. For example,
            // with Amount 2, holding Wood 1 and Stone 3 fails.
            if (mrPrecondition.RessourceType == RessourceType.WoodOrStone)
                return activePlayer.Farm.RessourcePool.Ressources[RessourceType.Wood] <= mrPrecondition.Amount &&
                       activePlayer.Farm.RessourcePool.Ressources[RessourceType.Stone] <= mrPrecondition.Amount;
            else
                return activePlayer.Farm.RessourcePool.Ressources[mrPrecondition.RessourceType] <= mrPrecondition.Amount;
        }

        /// <summary>
        /// Evaluates precondition min ressource
        /// </summary>
        /// <param name="precondition"></param>
        /// <param name="activePlayer"></param>
        /// <returns></returns>
        private static bool EvaluateMinRessourcePrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            // The required amount is first reduced by any discount the player has on the requested
            // resource type, and is never allowed below zero. For example, Amount 3 with a
            // discount of 5 becomes 0, which always passes.
            var mrPrecondition = (MinRessourcePrecondition)precondition;
            var amount = mrPrecondition.Amount;

            if (activePlayer.Discounts.ContainsKey(mrPrecondition.RessourceType))
            {
                amount -= activePlayer.Discounts[mrPrecondition.RessourceType];
                if (amount < 0)
                    amount = 0;
            }

            // For WoodOrStone either resource alone may cover the reduced amount.
            if( mrPrecondition.RessourceType == RessourceType.WoodOrStone)
            {
                if( activePlayer.Discounts.ContainsKey(RessourceType.Wood) )
                {
                    // In this branch the Wood side also subtracts the player's Wood discount from
                    // the already reduced amount, and that result is not clamped at zero.
                    return (activePlayer.Farm.RessourcePool.Ressources[RessourceType.Wood] >= amount - activePlayer.Discounts[RessourceType.Wood]) || // Have Wood, or
                            (activePlayer.Farm.RessourcePool.Ressources[RessourceType.Stone] >= amount); // Have Stone
                } else
                {
                    return (activePlayer.Farm.RessourcePool.Ressources[RessourceType.Wood] >= amount) || // Have Wood, or
                            (activePlayer.Farm.RessourcePool.Ressources[RessourceType.Stone] >= amount); // Have Stone
                }
               
            } else
                return activePlayer.Farm.RessourcePool.Ressources[mrPrecondition.RessourceType] >= amount; // If have selected ressource
        }

        /// <summary>
        /// Evaluates precondition empty space
        /// </summary>
        /// <param name="precondition"></param>
        /// <param name="activePlayer"></param>
        /// <returns></returns>
        private static bool EvaluateEmptySpacePrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            // True when any farm field has no building; an empty farm yields false.
            return activePlayer.Farm.FarmFields.Any(field => field.Value.Building == BuildingType.None);
        }

        /// <summary>
        /// Evaluate stall/stallung left precondition
        /// </summary>
        /// <param name="precondition"></param>
        /// <param name="activePlayer"></param>
        /// <returns></returns>
        private static bool EvaluateStallStallungLeftPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            // Reads a game-wide supply counter, not the player's farm, so the result is the same
            // for every player.
            return game.StallStallungLeft > 0;
        }

        /// <summary>
        /// Evaluates free futtertrog precondition
        /// </summary>
        /// <param name="precondition"></param>
        /// <param name="activePlayer"></param>
        /// <returns></returns>
        private static bool EvaluateFreeFutterTrogPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            // Also a shared supply counter: true while at least one Futtertrog is left in the
            // game.
            return game.FutterTrogLeft > 0;
        }

        /// <summary>
        /// Evaluates max ressource precondition for current action field
        /// </summary>
        /// <param name="precondition"></param>
        /// <param name="game"></param>
        /// <returns></returns>
        private static bool EvaluateMaxRessourceOnFieldPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            // The four on-field checks read the action field chosen by FillPhaseActionField rather
            // than the player's farm, so that index must point to a valid action field.
            var mrPrecondition = (MaxRessourceOnFieldPrecondition)precondition;
            var actionField = game.ActionFields[game.FillPhaseActionField];

            // On the action field WoodOrStone passes when either resource is within the limit. For
            // example, with Amount 1 and Wood 0, Stone 4, this is true.
            if (mrPrecondition.RessourceType == RessourceType.WoodOrStone)
                return actionField.RessourcePool.Ressources[RessourceType.Wood] <= mrPrecondition.Amount ||
                       actionField.RessourcePool.Ressources[RessourceType.Stone] <= mrPrecondition.Amount;
            else
                return actionField.RessourcePool.Ressources[mrPrecondition.RessourceType] <= mrPrecondition.Amount;
        }

        /// <summary>
        /// Evaluates precondition min ressource on current action field
        /// </summary>
        /// <param name="precondition"></param>
        /// <param name="game"></param>
        /// <returns></returns>
        private static bool EvaluateMinRessourceOnFieldPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            var mrPrecondition = (MinRessourceOnFieldPrecondition)precondition;
            var actionField = game.ActionFields[game.FillPhaseActionField];
            
            // Either resource alone may reach the minimum; with Amount 2 and Wood 1, Stone 2, this
            // is true.
            if (mrPrecondition.RessourceType == RessourceType.WoodOrStone)
                return actionField.RessourcePool.Ressources[RessourceType.Wood] >= mrPrecondition.Amount ||
                       actionField.RessourcePool.Ressources[RessourceType.Stone] >= mrPrecondition.Amount;
            else
                return actionField.RessourcePool.Ressources[mrPrecondition.RessourceType] >= mrPrecondition.Amount;
        }

        /// <summary>
        /// Evaluates max animal precondition for current action field
        /// </summary>
        /// <param name="precondition"></param>
        /// <param name="game"></param>
        /// <returns></returns>
        private static bool EvaluateMaxAnimalOnFieldPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            // Reads the animal count from the action field's pool; the animal type must be a key
            // there, or the lookup throws.
            var maPrecondition = (MaxAnimalOnFieldPrecondition)precondition;
            var actionField = game.ActionFields[game.FillPhaseActionField];

            return actionField.RessourcePool.Animals[maPrecondition.AnimalType] <= maPrecondition.Amount;
        }

        /// <summary>
        /// Evaluates min animal precondition for current action field
        /// </summary>
        /// <param name="precondition"></param>
        /// <param name="activePlayer"></param>
        /// <param name="game"></param>
        /// <returns></returns>
        private static bool EvaluateMinAnimalOnFieldPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            // Mirror image of the maximum check, with an inclusive lower bound: a count equal to
            // Amount passes.
            var maPrecondition = (MinAnimalOnFieldPrecondition)precondition;
            var actionField = game.ActionFields[game.FillPhaseActionField];

            return actionField.RessourcePool.Animals[maPrecondition.AnimalType] >= maPrecondition.Amount;
        }

        /// <summary>
        /// Evaluates if stall was built
        /// </summary>
        /// <param name="precondition"></param>
        /// <param name="activePlayer"></param>
        /// <returns></returns>
        private static bool EvaluateBuiltStallPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            // was already built | or is being built right now
            return activePlayer.Farm.StallBuilt > 0 || activePlayer.Farm.Buildings.ContainsKey(BuildingType.Schweinestall) || activePlayer.Farm.Buildings.ContainsKey(BuildingType.Kuhstall);

        }

        /// <summary>
        /// True if at least one available special building has all of its build preconditions
        /// currently met. A building with a null precondition list counts as affordable.
        /// </summary>
        private static bool EvaluateCanAffordSpecialBuildingPrecondition(IPrecondition precondition, Game game, Model.Player activePlayer)
        {
            int amountOfAvaiblePrecondition = 0;
            // Each entry in AvailableBuildings is a key into AllBuildings, from which the full
            // building, with its build action, is fetched.
            foreach (var anSBuilding in game.AvailableBuildings)
            {
                // Assumes the building can be built until one of its preconditions fails.
                bool built = true;
                var building = game.AllBuildings[anSBuilding];

                if (building.BuildAction.Preconditions != null)
                {
                    foreach (var abv_precondition in building.BuildAction.Preconditions)
                    {
                        // Calls back into the dispatcher with justchecking true, so a blocking
                        // precondition that fails only marks the building as not buildable and
                        // throws nothing. The loop does not stop at the first failure, so every
                        // precondition is still evaluated.
                        if (!EvaluatePrecondition(abv_precondition, game, activePlayer, true))
                        {
                            built = false;
                        }
                    }
                }

                if (built)
                {
                    amountOfAvaiblePrecondition++;
                }
            }

            // Only whether the count is above zero matters; which buildings are affordable is not
            // returned.
            return amountOfAvaiblePrecondition > 0;
        }
    }
}
