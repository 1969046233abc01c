using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Controllers
{
    public static class FarmController
    {
        public static Farm CreateFarm(Game game)
        {
            var farm = new Farm();
            farm.RessourcePool = new RessourcePool();
            AddFarmFieldRow(farm, BorderDirection.Right, game);
            AddFarmFieldRow(farm, BorderDirection.Right, game);
            var farmField = farm.FarmFieldBorders[farm.LastTopLeftField().FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(farm.LastTopLeftField(), farm.FarmFields);
            var farmField2 = farm.FarmFieldBorders[farmField.FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(farmField, farm.FarmFields);
            farmField2.Building = BuildingType.Wohnhuette;
            farmField2.AnimalCapacities[AnimalType.Any] = 1;
            farm.FarmFieldBorders[farmField2.FarmFieldBorders[BorderDirection.Left]].Occupied = true;
            farm.FarmFieldBorders[farmField2.FarmFieldBorders[BorderDirection.Right]].Occupied = true;
            farm.FarmFieldBorders[farmField2.FarmFieldBorders[BorderDirection.Top]].Occupied = true;
            farm.FarmFieldBorders[farmField2.FarmFieldBorders[BorderDirection.Bottom]].Occupied = true;
            farm.Buildings.Add(BuildingType.Wohnhuette, farmField2.Id);
            foreach (var keyValue in farm.FarmFields)
            {
                keyValue.Value.StartField = true;
            }

            farm.PlacedAnimals[AnimalType.Pig] = 0;
            farm.PlacedAnimals[AnimalType.Cow] = 0;
            farm.PlacedAnimals[AnimalType.Horse] = 0;
            farm.PlacedAnimals[AnimalType.Sheep] = 0;
            return farm;
        }

        public static void AddFarmFieldRow(Farm farm, BorderDirection direction, Game game)
        {
            for (var i = 0; i < 3; i++)
            {
                AddFarmField(farm, direction, game);
            }
        }

        private static void AddFarmField(Farm farm, BorderDirection direction, Game game)
        {
            if (direction != BorderDirection.Left && direction != BorderDirection.Right)
            {
                throw new Exception("Cant add field in row that is: " + direction);
            }
            var farmField = FarmFieldController.CreateFarmfield(game);
            var farmFieldBorder = FarmFieldBorderController.CreateFarmFieldBorder(farmField, game.GetNextObjectIndex());
            var farmFieldBorder2 = FarmFieldBorderController.CreateFarmFieldBorder(farmField, game.GetNextObjectIndex());
            var farmFieldBorder3 = FarmFieldBorderController.CreateFarmFieldBorder(farmField, game.GetNextObjectIndex());
            var farmFieldBorder4 = FarmFieldBorderController.CreateFarmFieldBorder(farmField, game.GetNextObjectIndex());
            farmField.FarmFieldBorders[BorderDirection.Top] = farmFieldBorder.Id;
            farmField.FarmFieldBorders[BorderDirection.Left] = farmFieldBorder2.Id;
            farmField.FarmFieldBorders[BorderDirection.Right] = farmFieldBorder3.Id;
            farmField.FarmFieldBorders[BorderDirection.Bottom] = farmFieldBorder4.Id;
            farm.FarmFieldBorders.Add(farmField.FarmFieldBorders[BorderDirection.Top], farmFieldBorder);
            farm.FarmFieldBorders.Add(farmField.FarmFieldBorders[BorderDirection.Left], farmFieldBorder2);
            farm.FarmFieldBorders.Add(farmField.FarmFieldBorders[BorderDirection.Right], farmFieldBorder3);
            farm.FarmFieldBorders.Add(farmField.FarmFieldBorders[BorderDirection.Bottom], farmFieldBorder4);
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
            if (farm.FarmFields.Count % 3 == 0)
            {
                farm.FarmFields.Add(farmField.Id, farmField);
                farmField.RowType = RowType.Top;
                if (farm.Buildings.ContainsKey(BuildingType.Wildschweingehege))
                {
                    farmField.BaseAnimalCapacities[AnimalType.Pig] = 1;
                }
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
                farm.FarmFields.Add(farmField.Id, farmField);
                if (farm.Buildings.ContainsKey(BuildingType.Hundezwinger))
                {
                    farmField.BaseAnimalCapacities[AnimalType.Sheep] = 1;
                }
                farmField.RowType = RowType.Middle;
                if (direction == BorderDirection.Right)
                {
                    farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Top]);
                    FarmFieldController.LinkFields(farm.LastTopRightField(), farmField, BorderDirection.Bottom, farm);
                    if (farm.FarmFields.Count > 3)
                    {
                        farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Left]);
                        var otherFarmField = farm.FarmFieldBorders[farm.LastTopRightField().FarmFieldBorders[BorderDirection.Left]].GetOtherFarmField(farm.LastTopRightField(), farm.FarmFields);
                        FarmFieldController.LinkFields(farm.FarmFieldBorders[otherFarmField.FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(otherFarmField, farm.FarmFields), farmField, BorderDirection.Right, farm);
                    }
                }
                else
                {
                    farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Top]);
                    FarmFieldController.LinkFields(farm.LastTopLeftField(), farmField, BorderDirection.Bottom, farm);
                    if (farm.FarmFields.Count > 3)
                    {
                        farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Right]);
                        var otherFarmField2 = farm.FarmFieldBorders[farm.LastTopLeftField().FarmFieldBorders[BorderDirection.Right]].GetOtherFarmField(farm.LastTopLeftField(), farm.FarmFields);
                        FarmFieldController.LinkFields(farm.FarmFieldBorders[otherFarmField2.FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(otherFarmField2, farm.FarmFields), farmField, BorderDirection.Left, farm);
                    }
                }
            }
            else
            {
                farm.FarmFields.Add(farmField.Id, farmField);
                farmField.RowType = RowType.Bottom;
                if (farm.Buildings.ContainsKey(BuildingType.Hundezwinger))
                {
                    farmField.BaseAnimalCapacities[AnimalType.Sheep] = 1;
                }
                if (direction == BorderDirection.Right)
                {
                    farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Top]);
                    var farmField2 = farm.FarmFieldBorders[farm.LastTopRightField().FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(farm.LastTopRightField(), farm.FarmFields);
                    FarmFieldController.LinkFields(farmField2, farmField, BorderDirection.Bottom, farm);
                    if (farm.FarmFields.Count > 3)
                    {
                        farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Left]);
                        var otherFarmField3 = farm.FarmFieldBorders[farmField2.FarmFieldBorders[BorderDirection.Left]].GetOtherFarmField(farmField2, farm.FarmFields);
                        FarmFieldController.LinkFields(farm.FarmFieldBorders[otherFarmField3.FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(otherFarmField3, farm.FarmFields), farmField, BorderDirection.Right, farm);
                    }
                }
                else
                {
                    farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Top]);
                    var farmField3 = farm.FarmFieldBorders[farm.LastTopLeftField().FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(farm.LastTopLeftField(), farm.FarmFields);
                    FarmFieldController.LinkFields(farmField3, farmField, BorderDirection.Bottom, farm);
                    if (farm.FarmFields.Count > 3)
                    {
                        farm.FarmFieldBorders.Remove(farmField.FarmFieldBorders[BorderDirection.Right]);
                        var otherFarmField4 = farm.FarmFieldBorders[farmField3.FarmFieldBorders[BorderDirection.Right]].GetOtherFarmField(farmField3, farm.FarmFields);
                        FarmFieldController.LinkFields(farm.FarmFieldBorders[otherFarmField4.FarmFieldBorders[BorderDirection.Bottom]].GetOtherFarmField(otherFarmField4, farm.FarmFields), farmField, BorderDirection.Left, farm);
                    }
                }
            }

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

            farmField.BaseAnimalCapacities[AnimalType.Horse] = 2;
            RecalculateAnimalCapacity(farm, game);
        }

        public static void RecalculateAnimalCapacity(Farm farm, Game game, bool snapshot = false)
        {
            var list = new List<int>();
            var list2 = new List<int>();
            var list3 = new List<int>(farm.FarmFields.Keys);
            var queue = new Queue<FarmField>();
            var list4 = new List<FarmField>();
            var list5 = new List<Pasture>(farm.Pastures.Values);
            using (var enumerator = list5.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var pasture = enumerator.Current;
                    farm.Pastures.Remove(pasture.Id);
                }
            }

            var open = false;
            var farmField = farm.FarmFields[list3.First()];
            while (list3.Count > 0)
            {
                var num = 0;
                list3.Remove(farmField.Id);
                if (farmField.Building != BuildingType.None)
                {
                    list2.Add(farmField.Id);
                    if (list3.Count > 0)
                    {
                        farmField = farm.FarmFields[list3.First()];
                    }
                }
                else
                {
                    var farmFieldBorder = farm.FarmFieldBorders[farmField.FarmFieldBorders[BorderDirection.Top]];
                    CheckNewPastureBorder(farm, farmFieldBorder, farmField, list4, list3, queue, ref open, ref num);
                    farmFieldBorder = farm.FarmFieldBorders[farmField.FarmFieldBorders[BorderDirection.Left]];
                    CheckNewPastureBorder(farm, farmFieldBorder, farmField, list4, list3, queue, ref open, ref num);
                    farmFieldBorder = farm.FarmFieldBorders[farmField.FarmFieldBorders[BorderDirection.Bottom]];
                    CheckNewPastureBorder(farm, farmFieldBorder, farmField, list4, list3, queue, ref open, ref num);
                    farmFieldBorder = farm.FarmFieldBorders[farmField.FarmFieldBorders[BorderDirection.Right]];
                    CheckNewPastureBorder(farm, farmFieldBorder, farmField, list4, list3, queue, ref open, ref num);
                    if (num == 4 && !list4.Contains(farmField))
                    {
                        list4.Add(farmField);
                    }

                    if (queue.Count != 0)
                    {
                        farmField = queue.Dequeue();
                    }
                    else
                    {
                        if (open)
                        {
                            foreach (var farmField2 in list4)
                            {
                                list.Add(farmField2.Id);
                            }

                            list.Add(farmField.Id);
                        }
                        else
                        {
                            var pasture2 = new Pasture(game.GetNextPastureIndex());
                            pasture2.FarmFields = list4.Select((FarmField field) => field.Id).ToList();
                            CalculatePastureCapacity(farm, pasture2);
                            farm.Pastures[pasture2.Id] = pasture2;
                            foreach (var key in pasture2.FarmFields)
                            {
                                var farmField3 = farm.FarmFields[key];
                                farmField3.PastureId = pasture2.Id;
                            }
                        }

                        list4.Clear();
                        open = false;
                        if (list3.Count > 0)
                        {
                            farmField = farm.FarmFields[list3.First()];
                        }
                    }
                }
            }

            foreach (var num2 in list)
            {
                CalculateOpenFieldCapacity(farm, num2);
            }

            foreach (var num3 in list2)
            {
                CalculateBuildingFieldCapacity(farm, game, num3);
            }

            foreach (var keyValuePair in farm.Pastures)
            {
                CalculatePastureCapacity(farm, keyValuePair.Value);
            }
        }

        public static void CalculateBuildingFieldCapacity(Farm farm, Game game, int fieldId)
        {
            var farmField = farm.FarmFields[fieldId];
            farmField.AnimalCapacities = new Dictionary<AnimalType, int>(game.AllBuildings[farmField.Building].AnimalCapacities);
            if (farmField.FutterTrog)
            {
                var list = new List<AnimalType>(farmField.AnimalCapacities.Keys);
                using (var enumerator = list.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var key = enumerator.Current;
                        farmField.AnimalCapacities[key] *= 2;
                    }
                }
            }

            using (var enumerator2 = farmField.CurrentAnimalsPresent.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    var entry = enumerator2.Current;
                    if (farmField.AnimalCapacities.ContainsKey(AnimalType.Any))
                    {
                        farmField.AnimalCapacities[entry.Key] = farmField.AnimalCapacities[AnimalType.Any];
                        farmField.AnimalCapacities.Remove(AnimalType.Any);
                    }

                    if (farmField.AnimalCapacities.ContainsKey(entry.Key))
                    {
                        if (farmField.AnimalCapacities[entry.Key] < entry.Value)
                        {
                            var num = entry.Value - farmField.AnimalCapacities[entry.Key];
                            farmField.CurrentAnimalsPresent[entry.Key] = farmField.AnimalCapacities[entry.Key];
                            farm.PlacedAnimals[entry.Key] -= num;
                            break;
                        }
                    }
                    else
                    {
                        var num2 = entry.Value;
                        farmField.CurrentAnimalsPresent[entry.Key] = 0;
                        farm.PlacedAnimals[entry.Key] -= num2;
                        break;
                    }
                }
            }

            farmField.PastureId = -1;
        }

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

            var list = new List<AnimalType>(farmField.CurrentAnimalsPresent.Keys);
            foreach (var key in list)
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
                            var num = farmField.CurrentAnimalsPresent[key] - farmField.AnimalCapacities[key];
                            farmField.CurrentAnimalsPresent[key] = farmField.AnimalCapacities[key];
                            farm.PlacedAnimals[key] -= num;
                            break;
                        }
                    }

                    if (farmField.AnimalCapacities.Count == 0)
                    {
                        var num2 = farmField.CurrentAnimalsPresent[key];
                        farmField.CurrentAnimalsPresent.Remove(key);
                        farm.PlacedAnimals[key] -= num2;
                        break;
                    }
                }
            }
        }

        private static void CalculatePastureCapacity(Farm farm, Pasture pasture)
        {
            var open = false;
            pasture.Animal = AnimalType.Any;
            pasture.FutterTrogCount = 0;
            foreach (var key in pasture.FarmFields)
            {
                var farmField = farm.FarmFields[key];
                var animalType = AnimalType.None;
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

            pasture.AnimalPerField = (int)Math.Pow(2.0, pasture.FutterTrogCount + 1);
            foreach (var key2 in pasture.FarmFields)
            {
                var farmField2 = farm.FarmFields[key2];
                farmField2.AnimalCapacities.Clear();
                farmField2.AnimalCapacities[pasture.Animal] = pasture.AnimalPerField;
                foreach (var keyValuePair2 in farmField2.CurrentAnimalsPresent)
                {
                    if (keyValuePair2.Key != pasture.Animal || keyValuePair2.Value > pasture.AnimalPerField)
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
            foreach (var key3 in pasture.FarmFields)
            {
                var farmField3 = farm.FarmFields[key3];
                foreach (var keyValuePair3 in farmField3.CurrentAnimalsPresent)
                {
                    farm.PlacedAnimals[keyValuePair3.Key] -= keyValuePair3.Value;
                }

                farmField3.CurrentAnimalsPresent.Clear();
            }
        }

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
                using (var enumerator2 = farmField.AnimalCapacities.GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        var keyValuePair = enumerator2.Current;
                        dictionary[keyValuePair.Key] += keyValuePair.Value;
                    }
                }
            }

            return dictionary;
        }
    }
}
