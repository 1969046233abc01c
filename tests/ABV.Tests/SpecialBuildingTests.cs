using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.Model;
using garvoVo.Logic.ABV.Model.Actions;
using garvoVo.Logic.ABV.Model.Preconditions;
using Xunit;

namespace garvoVo.Logic.ABV.Tests
{
    public class SpecialBuildingTests
    {
        [Fact]
        public void Every_special_building_is_chosen_paid_and_placed_on_the_farm()
        {
            var names = new List<string> { "Fachwerkhaus", "Lagerstaette", "Schutzhuette", "Liegestallung" };
            names.AddRange(BuildingController.GetExpansion1Buildings());
            names.AddRange(BuildingController.GetExpansion2Buildings());
            Assert.Equal(58, names.Count);

            foreach (string name in names)
            {
                var table = new Table(name);
                Game game = table.Game;
                Player player = table.Current;
                var type = (BuildingType)System.Enum.Parse(typeof(BuildingType), name);
                IAction build = game.AllBuildings[type].BuildAction;
                Dictionary<RessourceType, int> cost = build is UpgradeStallAction upgrade ? upgrade.PayDictionary : ((PayRessourceAction)build).PayDictionary;

                Dictionary<RessourceType, int> pool = table.Give(player, 0, 0, 0);
                foreach (KeyValuePair<RessourceType, int> price in cost)
                    pool[price.Key == RessourceType.WoodOrStone ? RessourceType.Wood : price.Key] = price.Value;
                foreach (MinAnimalAmountPrecondition animals in build.Preconditions.OfType<MinAnimalAmountPrecondition>())
                    foreach (KeyValuePair<AnimalType, int> animal in animals.Animals)
                        table.GiveAnimals(player, animal.Key, animal.Value);
                foreach (UnusedFarmfieldPrecondition unused in build.Preconditions.OfType<UnusedFarmfieldPrecondition>())
                    FarmController.AddFarmFieldRow(player.Farm, BorderDirection.Left, game);
                FarmField stall = table.EmptyField(player, RowType.Middle);
                if (build is UpgradeStallAction)
                {
                    stall.Building = BuildingType.Stall;
                    player.Farm.StallBuilt = 1;
                }

                GameLogicController.PlaceWorker(game, ActionFieldType.Sondergebaeude1, player.Id, table.Host);
                GameLogicController.CompleteActionChooseBuilding(game, player.Id, type, table.Host);
                if (build is UpgradeStallAction)
                    GameLogicController.CompleteActionPlaceObjects(game, player.Id, new List<int> { stall.Id }, table.Host);
                else if (table.Round(player).ActionToComplete is PlaceBuildingAction)
                    GameLogicController.CompleteActionPlaceObjects(game, player.Id, new List<int> { table.EmptyField(player, RowType.Bottom).Id }, table.Host);

                Assert.True(player.Farm.Buildings.ContainsKey(type), name + " was not built");
                Assert.DoesNotContain(type, game.AvailableBuildings);
                Assert.All(table.Calls.Calls.Where(call => call.Name == "DisplayPayRessource").SelectMany(call => (Dictionary<RessourceType, int>)call.Args[0]),
                           paid => Assert.Equal(cost.TryGetValue(paid.Key, out int price) ? price : cost[RessourceType.WoodOrStone], paid.Value));
                Assert.True(table.Calls.Saw("DisplayPayRessource"), name + " was not paid");
            }
        }
    }
}
