/*
 * Builds a farm as a grid of columns three fields tall (top, middle and bottom rows) and works out
 * how many animals each field may hold. AddFarmField grows the grid one field at a time. It picks
 * the row from the current field count, removes the new field's borders that face existing
 * neighbours, and joins it to them through FarmFieldController.LinkFields. After every addition,
 * RecalculateAnimalCapacity rebuilds farm.Pastures by walking unfenced borders between
 * building-free fields, then sets capacities separately for fenced pastures, open fields and
 * building fields. Animals that no longer fit are taken off their fields and subtracted from
 * farm.PlacedAnimals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Controllers
{
    public static class FarmController
    {
        /// <summary>
        /// Creates a farm of two three-field columns, places the Wohnhuette, flags all six fields
        /// as start fields and sets PlacedAnimals to zero for pig, cow, horse and sheep.
        /// </summary>
        public static Farm CreateFarm(Game game)
        {
            var farm = new Farm();
            farm.RessourcePool = new RessourcePool();
            AddFarmFieldRow(farm, BorderDirection.Right, game);
            AddFarmFieldRow(farm, BorderDirection.Right, game);
            // Both columns were added to the right, so LastTopLeftField is still the first field
            // A. Crossing A's bottom border reaches the middle field B, and crossing B's bottom
            // border below reaches C, the bottom field of the leftmost column.
            var middleField = farm.FarmFieldBorders[farm.LastTopLeftField().FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(farm.LastTopLeftField(), farm.FarmFields);
            var wohnhuetteField = farm.FarmFieldBorders[middleField.FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(middleField, farm.FarmFields);
            wohnhuetteField.Building = BuildingType.Wohnhuette;
            // Capacity is written straight onto the field as one animal of Any type;
            // CalculateBuildingFieldCapacity turns an Any slot into a slot for whichever type is
            // present.
            wohnhuetteField.AnimalCapacities[AnimalType.Any] = 1;
            // All four borders around the Wohnhuette are marked occupied, so the pasture walk
            // counts them as closed.
            farm.FarmFieldBorders[wohnhuetteField.FarmFieldBorders[BorderDirection.Left]].Occupied = true;
            farm.FarmFieldBorders[wohnhuetteField.FarmFieldBorders[BorderDirection.Right]].Occupied = true;
            farm.FarmFieldBorders[wohnhuetteField.FarmFieldBorders[BorderDirection.Top]].Occupied = true;
            farm.FarmFieldBorders[wohnhuetteField.FarmFieldBorders[BorderDirection.Bottom]].Occupied = true;
            // Buildings is keyed by building type, so adding a second Wohnhuette to the same
            // dictionary would throw.
            farm.Buildings.Add(BuildingType.Wohnhuette, wohnhuetteField.Id);
            foreach (var keyValue in farm.FarmFields)
            {
                keyValue.Value.StartField = true;
            }

            // The capacity methods subtract from these entries whenever animals are removed from a
            // field.
            farm.PlacedAnimals[AnimalType.Pig] = 0;
            farm.PlacedAnimals[AnimalType.Cow] = 0;
            farm.PlacedAnimals[AnimalType.Horse] = 0;
            farm.PlacedAnimals[AnimalType.Sheep] = 0;
            return farm;
        }

        /// <summary>
        /// Adds one column of three fields on the given side. The three calls produce the top,
        /// middle and bottom field in that order because AddFarmField picks the row from the field
        /// count. Rows therefore line up only while the count is a multiple of three before the
        /// call.
        /// </summary>
        public static void AddFarmFieldRow(Farm farm, BorderDirection direction, Game game)
        {
            for (var i = 0; i < 3; i++)
            {
                AddFarmField(farm, direction, game);
            }
        }

        /// <summary>
        /// Creates one field with four fresh borders, each with its own id from
        /// game.GetNextObjectIndex. It places the field in the row given by the current field count
        /// (0 top, 1 middle, 2 bottom, repeating), links it to its neighbours and recalculates
        /// capacities for the whole farm.
        /// </summary>
        private static void AddFarmField(Farm farm, BorderDirection direction, Game game)
        {
            // Columns grow sideways, so only Left and Right are accepted; any other direction
            // throws.
            if (direction != BorderDirection.Left && direction != BorderDirection.Right)
            {
                throw new Exception("Cant add field in row that is: " + direction);
            }
            var farmField = FarmFieldController.CreateFarmfield(game);
            var topBorder = FarmFieldBorderController.CreateFarmFieldBorder(farmField, game.GetNextObjectIndex());
            var leftBorder = FarmFieldBorderController.CreateFarmFieldBorder(farmField, game.GetNextObjectIndex());
            var rightBorder = FarmFieldBorderController.CreateFarmFieldBorder(farmField, game.GetNextObjectIndex());
            var bottomBorder = FarmFieldBorderController.CreateFarmFieldBorder(farmField, game.GetNextObjectIndex());
            farmField.FarmFieldBorders[BorderDirection.Top] = topBorder.Id;
            farmField.FarmFieldBorders[BorderDirection.Left] = leftBorder.Id;
            farmField.FarmFieldBorders[BorderDirection.Right] = rightBorder.Id;
            farmField.FarmFieldBorders[BorderDirection.Bottom] = bottomBorder.Id;
            // All four borders are registered first; the branches below remove the ones facing an
            // existing neighbour before LinkFields joins the fields.
            farm.FarmFieldBorders.Add(farmField.FarmFieldBorders[BorderDirection.Top], topBorder);
            farm.FarmFieldBorders.Add(farmField.FarmFieldBorders[BorderDirection.Left], leftBorder);
            farm.FarmFieldBorders.Add(farmField.FarmFieldBorders[BorderDirection.Right], rightBorder);
            farm.FarmFieldBorders.Add(farmField.FarmFieldBorders[BorderDirection.Bottom], bottomBorder);
            // The very first field becomes the top row and the starting point for both the
            // leftmost and rightmost column; with no neighbours, all four of its borders stay.
            if (farm.FarmFields.Count == 0)
            {
                farmField.RowType = RowType.Top;
                farm.FarmFields.Add(farmField.Id, farmField);
                farm.LastTopRightFieldId = farmField.Id;
                farm.LastTopLeftFieldId = farmField.Id;
                farm.FirstTopFieldId = farmField.Id;
                RecalculateAnimalCapacity(farm, game);
                return;
            }
            // The count is taken before the field is added. A multiple of three means the previous
            // column is complete, so this field starts a new column in the top row.
            if (farm.FarmFields.Count % 3 == 0)
            {
                farm.FarmFields.Add(farmField.Id, farmField);
                farmField.RowType = RowType.Top;
                // With a Wildschweingehege on the farm, each new top-row field gets a base
                // capacity of one pig.
                if (farm.Buildings.ContainsKey(BuildingType.Wildschweingehege))
                {
                    farmField.BaseAnimalCapacities[AnimalType.Pig] = 1;
                }
                // Growing right, the new field's left border is removed and LinkFields receives
                // the previous rightmost top field with direction Right; the new field then
                // becomes the rightmost top field. The left branch mirrors this with the leftmost
                // top field.
                if (direction == BorderDirection.Right)
                {
                    farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Left]);
                    FarmFieldController.LinkFields(farm.LastTopRightField(), farmField, BorderDirection.Right, farm);
                    farm.LastTopRightFieldId = farmField.Id;
                }
                else
                {
                    farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Right]);
                    FarmFieldController.LinkFields(farm.LastTopLeftField(), farmField, BorderDirection.Left, farm);
                    farm.LastTopLeftFieldId = farmField.Id;
                }
            }
            else if (farm.FarmFields.Count % 3 == 1)
            {
                // A count of 1 modulo 3 before adding means the column has only its top field, so
                // this field is the middle row. A Hundezwinger gives middle and bottom fields a
                // base capacity of one sheep.
                farm.FarmFields.Add(farmField.Id, farmField);
                if (farm.Buildings.ContainsKey(BuildingType.Hundezwinger))
                {
                    farmField.BaseAnimalCapacities[AnimalType.Sheep] = 1;
                }
                farmField.RowType = RowType.Middle;
                if (direction == BorderDirection.Right)
                {
                    // The top border is removed and the field is linked below the top field of the
                    // current column, which is the last top-right field when growing right.
                    farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Top]);
                    FarmFieldController.LinkFields(farm.LastTopRightField(), farmField, BorderDirection.Bottom, farm);
                    // The count is now taken after the add: 2 for the first column, 5 or more
                    // later, so this holds only when an older column sits to the left. Example
                    // with A, B, C and then D, E: the walk crosses D's left border to A, goes down
                    // to B, and links B to E where E's left border was removed.
                    if (farm.FarmFields.Count > 3)
                    {
                        farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Left]);
                        var previousTopField = farm.FarmFieldBorders[farm.LastTopRightField().FarmFieldBorders[BorderDirection.Left]].GetOtherFarmField(farm.LastTopRightField(), farm.FarmFields);
                        FarmFieldController.LinkFields(farm.FarmFieldBorders[previousTopField.FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(previousTopField, farm.FarmFields), farmField, BorderDirection.Right, farm);
                    }
                }
                else
                {
                    // Mirror of the right case, using the leftmost top field and the right-hand
                    // border.
                    farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Top]);
                    FarmFieldController.LinkFields(farm.LastTopLeftField(), farmField, BorderDirection.Bottom, farm);
                    if (farm.FarmFields.Count > 3)
                    {
                        farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Right]);
                        var previousTopField = farm.FarmFieldBorders[farm.LastTopLeftField().FarmFieldBorders[BorderDirection.Right]].GetOtherFarmField(farm.LastTopLeftField(), farm.FarmFields);
                        FarmFieldController.LinkFields(farm.FarmFieldBorders[previousTopField.FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(previousTopField, farm.FarmFields), farmField, BorderDirection.Left, farm);
                    }
                }
            }
            else
            {
                // Remaining case, a count of 2 modulo 3 before adding: the bottom field of the
                // column.
                farm.FarmFields.Add(farmField.Id, farmField);
                farmField.RowType = RowType.Bottom;
                if (farm.Buildings.ContainsKey(BuildingType.Hundezwinger))
                {
                    farmField.BaseAnimalCapacities[AnimalType.Sheep] = 1;
                }
                if (direction == BorderDirection.Right)
                {
                    farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Top]);
                    // The middle field is found by stepping down from the column's top field, and
                    // the new field is linked beneath it.
                    var middleField = farm.FarmFieldBorders[farm.LastTopRightField().FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(farm.LastTopRightField(), farm.FarmFields);
                    FarmFieldController.LinkFields(middleField, farmField, BorderDirection.Bottom, farm);
                    // With an older column beside it, the neighbour is reached through the middle
                    // row. For column A, B, C and new column D, E, F, the walk goes from E across
                    // its left border to B, down to C, and links C to F.
                    if (farm.FarmFields.Count > 3)
                    {
                        farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Left]);
                        var previousMiddleField = farm.FarmFieldBorders[middleField.FarmFieldBorders[BorderDirection.Left]].GetOtherFarmField(middleField, farm.FarmFields);
                        FarmFieldController.LinkFields(farm.FarmFieldBorders[previousMiddleField.FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(previousMiddleField, farm.FarmFields), farmField, BorderDirection.Right, farm);
                    }
                }
                else
                {
                    farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Top]);
                    // Mirror of the right case for a column added on the left.
                    var middleField = farm.FarmFieldBorders[farm.LastTopLeftField().FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(farm.LastTopLeftField(), farm.FarmFields);
                    FarmFieldController.LinkFields(middleField, farmField, BorderDirection.Bottom, farm);
                    if (farm.FarmFields.Count > 3)
                    {
                        farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Right]);
                        var previousMiddleField = farm.FarmFieldBorders[middleField.FarmFieldBorders[BorderDirection.Right]].GetOtherFarmField(middleField, farm.FarmFields);
                        FarmFieldController.LinkFields(farm.FarmFieldBorders[previousMiddleField.FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(previousMiddleField, farm.FarmFields), farmField, BorderDirection.Left, farm);
                    }
                }
            }

            // Recalculates without a horse bonus unless the farm has a Gestuet and one of the new
            // field's four neighbours holds it; a missing neighbour (null) counts as not holding
            // it.
            if (!farm.Buildings.ContainsKey(BuildingType.Gestuet) ||
                ((farmField.BottomNeighbour(farm) == null ||
                  farmField.BottomNeighbour(farm).Building != BuildingType.Gestuet) &&
                 (farmField.TopNeighbour(farm) == null || farmField.TopNeighbour(farm).Building != BuildingType.Gestuet) &&
                 (farmField.LeftNeighbour(farm) == null || farmField.LeftNeighbour(farm).Building != BuildingType.Gestuet) &&
                 (farmField.RightNeighbour(farm) == null || farmField.RightNeighbour(farm).Building != BuildingType.Gestuet)))
            {
                RecalculateAnimalCapacity(farm, game);
                return;
            }

            // A field added next to the Gestuet gets a base capacity of two horses before the
            // recalculation.
            farmField.BaseAnimalCapacities[AnimalType.Horse] = 2;
            RecalculateAnimalCapacity(farm, game);
        }

        /// <summary>
        /// Rebuilds farm.Pastures from scratch and resets every field's capacity. Fields are taken
        /// from fieldsToPass one at a time. From a building-free field, unfenced borders to other
        /// building-free fields are followed through the queue to collect one connected group. A
        /// group with no unfenced border off the farm, or into a field processed earlier, becomes a
        /// new Pasture; otherwise its fields are handled as open fields. Building fields are set
        /// aside for after the walk.
        /// </summary>
        public static void RecalculateAnimalCapacity(Farm farm, Game game, bool snapshot = false)
        {
            var openFieldIds = new List<int>();
            var buildingFieldIds = new List<int>();
            var fieldsToPass = new List<int>(farm.FarmFields.Keys);
            var queue = new Queue<FarmField>();
            var currentNewPasture = new List<FarmField>();
            // A copy of the values is iterated because entries are removed from the same
            // dictionary; pasture ids then come fresh from game.GetNextPastureIndex on every run.
            foreach (var pasture in new List<Pasture>(farm.Pastures.Values))
            {
                farm.Pastures.Remove(pasture.Id);
            }

            var open = false;
            // First() throws on a farm with no fields; AddFarmField calls this only after at least
            // one field has been added.
            var farmField = farm.FarmFields[fieldsToPass.First()];
            while (fieldsToPass.Count > 0)
            {
                // closedborders counts, per field, the borders that are fenced or face a building;
                // open is shared by the whole group being collected.
                var closedborders = 0;
                fieldsToPass.Remove(farmField.Id);
                // Building fields never join a pasture, so the walk moves on to the next unvisited
                // field.
                if (farmField.Building != BuildingType.None)
                {
                    buildingFieldIds.Add(farmField.Id);
                    if (fieldsToPass.Count > 0)
                    {
                        farmField = farm.FarmFields[fieldsToPass.First()];
                    }
                }
                else
                {
                    var farmFieldBorder = farm.FarmFieldBorders[farmField.FarmFieldBorders[BorderDirection.Top]];
                    CheckNewPastureBorder(farm, farmFieldBorder, farmField, currentNewPasture, fieldsToPass, queue, ref open, ref closedborders);
                    farmFieldBorder = farm.FarmFieldBorders[farmField.FarmFieldBorders[BorderDirection.Left]];
                    CheckNewPastureBorder(farm, farmFieldBorder, farmField, currentNewPasture, fieldsToPass, queue, ref open, ref closedborders);
                    farmFieldBorder = farm.FarmFieldBorders[farmField.FarmFieldBorders[BorderDirection.Bottom]];
                    CheckNewPastureBorder(farm, farmFieldBorder, farmField, currentNewPasture, fieldsToPass, queue, ref open, ref closedborders);
                    farmFieldBorder = farm.FarmFieldBorders[farmField.FarmFieldBorders[BorderDirection.Right]];
                    CheckNewPastureBorder(farm, farmFieldBorder, farmField, currentNewPasture, fieldsToPass, queue, ref open, ref closedborders);
                    // A field fenced on all four sides never gets added inside
                    // CheckNewPastureBorder, so it is added here as a one-field group.
                    if (closedborders == 4 && !currentNewPasture.Contains(farmField))
                    {
                        currentNewPasture.Add(farmField);
                    }

                    // Queued neighbours are processed before the group is closed, so a group is
                    // complete once the queue is empty.
                    if (queue.Count != 0)
                    {
                        farmField = queue.Dequeue();
                    }
                    else
                    {
                        if (open)
                        {
                            foreach (var pastureField in currentNewPasture)
                            {
                                openFieldIds.Add(pastureField.Id);
                            }

                            // The current field is added separately because a field whose only
                            // unfenced borders lead off the farm never enters currentNewPasture.
                            openFieldIds.Add(farmField.Id);
                        }
                        else
                        {
                            // A closed group becomes a pasture; its capacity is computed now and
                            // again at the end of this method.
                            var newPasture = new Pasture(game.GetNextPastureIndex());
                            newPasture.FarmFields = currentNewPasture.Select(field => field.Id).ToList();
                            CalculatePastureCapacity(farm, newPasture);
                            farm.Pastures[newPasture.Id] = newPasture;
                            foreach (var key in newPasture.FarmFields)
                            {
                                var pastureField = farm.FarmFields[key];
                                pastureField.PastureId = newPasture.Id;
                            }
                        }

                        currentNewPasture.Clear();
                        open = false;
                        if (fieldsToPass.Count > 0)
                        {
                            farmField = farm.FarmFields[fieldsToPass.First()];
                        }
                    }
                }
            }

            // These passes run after the walk, when every field's grouping and PastureId are
            // final: open fields first, then building fields, then every pasture.
            foreach (var fieldId in openFieldIds)
            {
                CalculateOpenFieldCapacity(farm, fieldId);
            }

            foreach (var fieldId in buildingFieldIds)
            {
                CalculateBuildingFieldCapacity(farm, game, fieldId);
            }

            foreach (var keyValuePair in farm.Pastures)
            {
                CalculatePastureCapacity(farm, keyValuePair.Value);
            }
        }

        /// <summary>
        /// Resets a building field's capacities to a copy of the building's entry in
        /// game.AllBuildings, doubles every value when the field has a FutterTrog, then trims
        /// animals that no longer fit. Example: one Any doubles to two Any. With three cows
        /// present, Any becomes a Cow entry of 2, one cow is removed and PlacedAnimals[Cow] drops
        /// by one.
        /// </summary>
        public static void CalculateBuildingFieldCapacity(Farm farm, Game game, int fieldId)
        {
            var farmField = farm.FarmFields[fieldId];
            // A new dictionary is built so that the doubling below leaves the building definition
            // in game.AllBuildings unchanged.
            farmField.AnimalCapacities = new Dictionary<AnimalType, int>(game.AllBuildings[farmField.Building].AnimalCapacities);
            if (farmField.FutterTrog)
            {
                foreach (var key in new List<AnimalType>(farmField.AnimalCapacities.Keys))
                {
                    farmField.AnimalCapacities[key] *= 2;
                }
            }

            foreach (var entry in farmField.CurrentAnimalsPresent)
            {
                // An Any slot is turned into a slot for the first animal type found present, so
                // the field then holds only that type.
                if (farmField.AnimalCapacities.ContainsKey(AnimalType.Any))
                {
                    farmField.AnimalCapacities[entry.Key] = farmField.AnimalCapacities[AnimalType.Any];
                    farmField.AnimalCapacities.Remove(AnimalType.Any);
                }

                if (farmField.AnimalCapacities.ContainsKey(entry.Key))
                {
                    if (farmField.AnimalCapacities[entry.Key] < entry.Value)
                    {
                        var lost = entry.Value - farmField.AnimalCapacities[entry.Key];
                        farmField.CurrentAnimalsPresent[entry.Key] = farmField.AnimalCapacities[entry.Key];
                        farm.PlacedAnimals[entry.Key] -= lost;
                        // The loop stops after the first change to CurrentAnimalsPresent, so at
                        // most one animal type is adjusted per call.
                        break;
                    }
                }
                else
                {
                    // A type the building has no entry for is removed entirely: its count is set
                    // to zero and the full amount is subtracted from PlacedAnimals.
                    var lost = entry.Value;
                    farmField.CurrentAnimalsPresent[entry.Key] = 0;
                    farm.PlacedAnimals[entry.Key] -= lost;
                    break;
                }
            }

            // -1 marks the field as belonging to no pasture.
            farmField.PastureId = -1;
        }

        /// <summary>
        /// Sets the capacity of a building-free field outside any pasture. Capacity comes from
        /// BaseAnimalCapacities (the pig, sheep or horse bonuses set when fields are added), or is
        /// replaced by one animal of any type when the field has a FutterTrog. Animals are then
        /// trimmed. Example: with no bonuses and no trough the capacity is empty, so a sheep
        /// standing there is removed and PlacedAnimals[Sheep] drops by one.
        /// </summary>
        public static void CalculateOpenFieldCapacity(Farm farm, int fieldId)
        {
            var farmField = farm.FarmFields[fieldId];
            farmField.PastureId = -1;
            farmField.AnimalCapacities = new Dictionary<AnimalType, int>(farmField.BaseAnimalCapacities);
            if (farmField.FutterTrog)
            {
                farmField.AnimalCapacities.Clear();
                farmField.AnimalCapacities[AnimalType.Any] = 1;
            }

            // Keys are copied first because entries with a count of zero are removed while
            // looping.
            var presentTypes = new List<AnimalType>(farmField.CurrentAnimalsPresent.Keys);
            foreach (var key in presentTypes)
            {
                if (farmField.CurrentAnimalsPresent[key] == 0)
                {
                    farmField.CurrentAnimalsPresent.Remove(key);
                }
                else
                {
                    if (farmField.AnimalCapacities.ContainsKey(AnimalType.Any))
                    {
                        farmField.AnimalCapacities[key] = farmField.AnimalCapacities[AnimalType.Any];
                        farmField.AnimalCapacities.Remove(AnimalType.Any);
                    }

                    if (farmField.AnimalCapacities.ContainsKey(key))
                    {
                        if (farmField.AnimalCapacities[key] < farmField.CurrentAnimalsPresent[key])
                        {
                            var lost = farmField.CurrentAnimalsPresent[key] - farmField.AnimalCapacities[key];
                            farmField.CurrentAnimalsPresent[key] = farmField.AnimalCapacities[key];
                            farm.PlacedAnimals[key] -= lost;
                            // As with building fields, the loop stops after the first adjustment.
                            break;
                        }
                    }

                    // Animals are removed outright only when the field has no capacity entry of
                    // any type.
                    if (farmField.AnimalCapacities.Count == 0)
                    {
                        var lost = farmField.CurrentAnimalsPresent[key];
                        farmField.CurrentAnimalsPresent.Remove(key);
                        farm.PlacedAnimals[key] -= lost;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Decides which animal a fenced pasture holds and how many per field. The pasture takes
        /// the type of the first field holding a real animal. If fields hold different types, or
        /// any field holds more than the per-field limit, the pasture is reset to Any and every
        /// animal in it is removed and subtracted from PlacedAnimals.
        /// </summary>
        private static void CalculatePastureCapacity(Farm farm, Pasture pasture)
        {
            var open = false;
            pasture.Animal = AnimalType.Any;
            pasture.FutterTrogCount = 0;
            foreach (var key in pasture.FarmFields)
            {
                var farmField = farm.FarmFields[key];
                var animalType = AnimalType.None;
                // Only the last key in the field's dictionary is kept as the field's animal type,
                // and a key with a count of zero still counts.
                foreach (var keyValuePair in farmField.CurrentAnimalsPresent)
                {
                    animalType = keyValuePair.Key;
                }

                if (farmField.FutterTrog)
                {
                    pasture.FutterTrogCount++;
                }

                if (animalType != AnimalType.Any && animalType != AnimalType.None)
                {
                    if (pasture.Animal == AnimalType.Any)
                    {
                        pasture.Animal = animalType;
                    }
                    else if (pasture.Animal != animalType)
                    {
                        open = true;
                    }
                }
            }

            // The limit is 2 to the power of (troughs + 1). Example: three fields with one
            // FutterTrog give 2^(1+1) = 4 animals per field, 12 in the pasture; no trough gives 2
            // per field.
            pasture.AnimalPerField = (int)Math.Pow(2.0, pasture.FutterTrogCount + 1);
            foreach (var key in pasture.FarmFields)
            {
                var farmField = farm.FarmFields[key];
                farmField.AnimalCapacities.Clear();
                // Each pasture field ends with a single capacity entry, keyed by the pasture's
                // animal type, or Any when no field holds an animal.
                farmField.AnimalCapacities[pasture.Animal] = pasture.AnimalPerField;
                foreach (var keyValuePair in farmField.CurrentAnimalsPresent)
                {
                    if (keyValuePair.Key != pasture.Animal || keyValuePair.Value > pasture.AnimalPerField)
                    {
                        open = true;
                    }
                }
            }

            if (!open)
            {
                return;
            }

            pasture.Animal = AnimalType.Any;
            foreach (var key in pasture.FarmFields)
            {
                var farmField = farm.FarmFields[key];
                foreach (var keyValuePair in farmField.CurrentAnimalsPresent)
                {
                    farm.PlacedAnimals[keyValuePair.Key] -= keyValuePair.Value;
                }

                farmField.CurrentAnimalsPresent.Clear();
            }
        }

        /// <summary>
        /// Classifies one border of a field during the pasture walk. A border counts as closed when
        /// it is occupied or the field beyond holds a building. An unfenced border with no field
        /// beyond marks the group open. An unfenced border to a building-free field adds the
        /// current field to the group and queues the neighbour if not yet queued; a neighbour
        /// outside the group that has already left fieldsToPass marks the group open.
        /// </summary>
        private static void CheckNewPastureBorder(Farm farm, FarmFieldBorder bordertocheck, FarmField fieldtoCheck, List<FarmField> currentNewPasture, List<int> fieldsToPass, Queue<FarmField> currentCalculationFields, ref bool open, ref int closedborders)
        {
            var otherFarmField = bordertocheck.GetOtherFarmField(fieldtoCheck, farm.FarmFields);
            if (!bordertocheck.Occupied && (otherFarmField == null || otherFarmField.Building == BuildingType.None))
            {
                if (otherFarmField == null)
                {
                    open = true;
                    return;
                }

                if (!currentNewPasture.Contains(fieldtoCheck))
                {
                    currentNewPasture.Add(fieldtoCheck);
                }

                if (!currentNewPasture.Contains(otherFarmField))
                {
                    if (!fieldsToPass.Contains(otherFarmField.Id))
                    {
                        open = true;
                        return;
                    }

                    if (!currentCalculationFields.Contains(otherFarmField))
                    {
                        currentCalculationFields.Enqueue(otherFarmField);
                        return;
                    }
                }
            }
            else
            {
                closedborders++;
            }
        }

        /// <summary>
        /// Checks that an existing pasture is still exactly enclosed, inspecting all four borders
        /// of each listed field. The result is false once an unfenced border leads off the farm or
        /// to a building-free field outside the pasture. The flags are tested between fields, so a
        /// field's four borders are all examined before the loop stops.
        /// </summary>
        private static bool CheckPastureIntegrity(Farm farm, Pasture pasture)
        {
            bool open = false;
            var memberChange = false;
            var queue = new Queue<int>(pasture.FarmFields);
            while (queue.Count > 0 && !memberChange && !open)
            {
                var currentCheckField = farm.FarmFields[queue.Dequeue()];
                var farmFieldBorder = farm.FarmFieldBorders[currentCheckField.FarmFieldBorders[BorderDirection.Top]];
                CheckExistingPastureBorder(farm, pasture, farmFieldBorder, currentCheckField, ref open, ref memberChange);
                farmFieldBorder = farm.FarmFieldBorders[currentCheckField.FarmFieldBorders[BorderDirection.Left]];
                CheckExistingPastureBorder(farm, pasture, farmFieldBorder, currentCheckField, ref open, ref memberChange);
                farmFieldBorder = farm.FarmFieldBorders[currentCheckField.FarmFieldBorders[BorderDirection.Bottom]];
                CheckExistingPastureBorder(farm, pasture, farmFieldBorder, currentCheckField, ref open, ref memberChange);
                farmFieldBorder = farm.FarmFieldBorders[currentCheckField.FarmFieldBorders[BorderDirection.Right]];
                CheckExistingPastureBorder(farm, pasture, farmFieldBorder, currentCheckField, ref open, ref memberChange);
            }

            return !open && !memberChange;
        }

        /// <summary>
        /// Occupied borders and borders onto building fields are ignored. An unfenced border with
        /// no field beyond sets open; one leading to a building-free field not listed in the
        /// pasture sets memberchange.
        /// </summary>
        private static void CheckExistingPastureBorder(Farm farm, Pasture pasture, FarmFieldBorder checkedborder, FarmField currentCheckField, ref bool open, ref bool memberchange)
        {
            if (!checkedborder.Occupied && (checkedborder.GetOtherFarmField(currentCheckField, farm.FarmFields) == null || checkedborder.GetOtherFarmField(currentCheckField, farm.FarmFields).Building == BuildingType.None))
            {
                if (checkedborder.GetOtherFarmField(currentCheckField, farm.FarmFields) == null)
                {
                    open = true;
                    return;
                }
                if (!pasture.FarmFields.Contains(checkedborder.GetOtherFarmField(currentCheckField, farm.FarmFields).Id))
                {
                    memberchange = true;
                }
            }
        }

        /// <summary>
        /// Returns the first field found holding the Wohnhuette and throws if the farm has none.
        /// </summary>
        public static FarmField GetWohnhuetteFarmField(Farm farm)
        {
            foreach (var keyValuePair in farm.FarmFields)
            {
                if (keyValuePair.Value.Building == BuildingType.Wohnhuette)
                {
                    return keyValuePair.Value;
                }
            }

            throw new Exception("Can't find Wohnhütte on farm");
        }

        /// <summary>
        /// Sums each animal type's capacity over all fields. The keys are seeded with zero for Any
        /// and the four animals because += on a key missing from a Dictionary throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<AnimalType, int> GetAnimalCapacities(Farm farm)
        {
            var dictionary = new Dictionary<AnimalType, int>();
            dictionary[AnimalType.Any] = 0;
            dictionary[AnimalType.Cow] = 0;
            dictionary[AnimalType.Horse] = 0;
            dictionary[AnimalType.Pig] = 0;
            dictionary[AnimalType.Sheep] = 0;
            foreach (var farmField in farm.FarmFields.Values)
            {
                foreach (var keyValuePair in farmField.AnimalCapacities)
                {
                    dictionary[keyValuePair.Key] += keyValuePair.Value;
                }
            }

            return dictionary;
        }
    }
}
