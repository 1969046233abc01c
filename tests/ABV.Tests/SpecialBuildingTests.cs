using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.Model;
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
                Player player = table.Current;
                var type = (BuildingType)System.Enum.Parse(typeof(BuildingType), name);
                Dictionary<RessourceType, int> cost = table.Cost(type);

                table.Build(player, type);

                Assert.True(player.Farm.Buildings.ContainsKey(type), name + " was not built");
                Assert.DoesNotContain(type, table.Game.AvailableBuildings);
                Assert.True(table.Calls.Saw("DisplayPayRessource"), name + " was not paid");
                Assert.All(table.Calls.Calls.Where(call => call.Name == "DisplayPayRessource").SelectMany(call => (Dictionary<RessourceType, int>)call.Args[0]),
                           paid => Assert.Equal(cost.TryGetValue(paid.Key, out int price) ? price : cost[RessourceType.WoodOrStone], paid.Value));
            }
        }
    }
}
