/*
 * Tests special buildings bought through the Sondergebaeude1 action field. Every selectable
 * building must be built, paid for at its listed price and removed from the available list.
 * Anlehnhaus offers a second building placed next to it. Biohof doubles a lone animal in a
 * pasture, and Eckhaus depends on an empty-corner precondition. Most tests go through Table.Build,
 * which first sets the player's resources to exactly the building's price.
 */
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.Model;
using garvoVo.Logic.ABV.Model.Preconditions;
using Xunit;

namespace garvoVo.Logic.ABV.Tests
{
    public class SpecialBuildingTests
    {
        [Fact]
        public void Every_special_building_is_chosen_paid_and_placed_on_the_farm()
        {
            // The four base buildings plus both expansion lists must add up to 58 names.
            var names = new List<string> { "Fachwerkhaus", "Lagerstaette", "Schutzhuette", "Liegestallung" };
            names.AddRange(BuildingController.GetExpansion1Buildings());
            names.AddRange(BuildingController.GetExpansion2Buildings());
            Assert.Equal(58, names.Count);

            foreach (string name in names)
            {
                // Each name gets a fresh Table with only that building selected, so the effects of
                // one building never carry into the next check.
                var table = new Table(name);
                Player player = table.Current;
                // Enum.Parse throws if a listed name is not exactly a BuildingType member.
                var type = (BuildingType)System.Enum.Parse(typeof(BuildingType), name);
                Dictionary<RessourceType, int> cost = table.Cost(type);

                table.Build(player, type);

                Assert.True(player.Farm.Buildings.ContainsKey(type), name + " was not built");
                Assert.DoesNotContain(type, table.Game.AvailableBuildings);
                Assert.True(table.Calls.Saw("DisplayPayRessource"), name + " was not paid");
                // A paid resource missing from the cost must be the WoodOrStone part. Build funds
                // that part as wood, so a cost of {WoodOrStone: 2} paid as {Wood: 2} passes
                // through the fallback lookup.
                Assert.All(table.Calls.Calls.Where(call => call.Name == "DisplayPayRessource").SelectMany(call => (Dictionary<RessourceType, int>)call.Args[0]),
                           paid => Assert.Equal(cost.TryGetValue(paid.Key, out int price) ? price : cost[RessourceType.WoodOrStone], paid.Value));
            }
        }

        /// <summary>
        /// Anna has 2 wood and 3 stone. She builds Anlehnhaus on the top-left field, accepts the
        /// Optional_Anlehnhaus offer, chooses Kontor and places it on the field to the right. The
        /// pool ending at 0, 0, 0 shows she paid out exactly what she was given.
        /// </summary>
        [Fact]
        public void A_building_chosen_through_Anlehnhaus_is_placed_next_to_it()
        {
            var table = new Table("Anlehnhaus", "Kontor");
            Player anna = table.Current;
            table.Give(anna, 2, 3, 0);
            FarmField corner = anna.Farm.LastTopLeftField();

            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Sondergebaeude1, anna.Id, table.Host);
            GameLogicController.CompleteActionChooseBuilding(table.Game, anna.Id, BuildingType.Anlehnhaus, table.Host);
            GameLogicController.CompleteActionPlaceObjects(table.Game, anna.Id, new List<int> { corner.Id }, table.Host);
            Assert.Equal("Optional_Anlehnhaus", table.Calls.Calls.Last().Args[0]);
            GameLogicController.CompleteActionOptional(table.Game, anna.Id, true, table.Host);
            GameLogicController.CompleteActionChooseBuilding(table.Game, anna.Id, BuildingType.Kontor, table.Host);
            // The last call carries Kontor and Anna's id, which is the request to place the chosen
            // building. It comes before the placement that follows.
            Assert.Equal(new object[] { BuildingType.Kontor, anna.Id }, table.Calls.Calls.Last().Args);
            GameLogicController.CompleteActionPlaceObjects(table.Game, anna.Id, new List<int> { corner.RightNeighbour(anna.Farm).Id }, table.Host);

            Assert.Equal(BuildingType.Kontor, corner.RightNeighbour(anna.Farm).Building);
            Assert.Equal(new[] { 0, 0, 0 }, anna.Farm.RessourcePool.Ressources.Values);
        }

        [Fact]
        public void Biohof_doubles_the_single_animal_of_a_pasture_on_the_field_where_it_stands()
        {
            var table = new Table("Biohof");
            Player anna = table.Current;
            FarmField first = table.EmptyField(anna, RowType.Top), second = first.RightNeighbour(anna.Farm);
            // Fencing the six outer borders of two adjacent top fields closes them into one
            // two-field pasture.
            foreach (int border in new[] { first.FarmFieldBorders[BorderDirection.Left], first.FarmFieldBorders[BorderDirection.Top], first.FarmFieldBorders[BorderDirection.Bottom],
                                           second.FarmFieldBorders[BorderDirection.Top], second.FarmFieldBorders[BorderDirection.Bottom], second.FarmFieldBorders[BorderDirection.Right] })
                anna.Farm.FarmFieldBorders[border].Occupied = true;
            // Capacity is recalculated after the borders change, before the cow is placed on the
            // pasture.
            FarmController.RecalculateAnimalCapacity(anna.Farm, table.Game);
            anna.Farm.RessourcePool.Animals[AnimalType.Cow] = 1;
            GameLogicController.PlaceAnimal(table.Game, anna.Id, AnimalType.Cow, second.Id, 1, table.Host);

            table.Build(anna, BuildingType.Biohof);

            // After Biohof the newborn stands on the same field as the original cow, and the other
            // field stays empty. The pool and PlacedAnimals both read 2.
            Assert.Equal(2, second.CurrentAnimalsPresent[AnimalType.Cow]);
            Assert.Empty(first.CurrentAnimalsPresent);
            Assert.Equal(2, anna.Farm.RessourcePool.Animals[AnimalType.Cow]);
            Assert.Equal(2, anna.Farm.PlacedAnimals[AnimalType.Cow]);
        }

        [Fact]
        public void Eckhaus_needs_an_empty_corner()
        {
            var table = new Table("Eckhaus");
            Player anna = table.Current;
            var corner = new EmptyCornerPrecondition();
            // At the start the precondition holds. Covering every empty field outside the middle
            // row with a Stall makes it false, which ties "corner" to the top and bottom rows.
            Assert.True(PreconditionController.EvaluatePrecondition(corner, table.Game, anna, true));

            foreach (FarmField field in anna.Farm.FarmFields.Values.Where(field => field.RowType != RowType.Middle && field.Building == BuildingType.None))
                field.Building = BuildingType.Stall;

            Assert.False(PreconditionController.EvaluatePrecondition(corner, table.Game, anna, true));
            Assert.Contains(table.Game.AllBuildings[BuildingType.Eckhaus].BuildAction.Preconditions, condition => condition is EmptyCornerPrecondition);
        }
    }
}
