/*
 * Checks the state StartGame leaves. Each player has six fields, a Wohnhuette and three actions,
 * and the available buildings are the four base ones followed by the selected ones in the order
 * given. The gathering fields are filled, round 0 is in the Work phase, and the first listed
 * player is both start player and current player. That player also receives the last
 * DisplayWorkPhase call.
 */
using System.Linq;
using garvoVo.Logic.ABV.Model;
using Xunit;

namespace garvoVo.Logic.ABV.Tests
{
    public class StartGameTests
    {
        [Fact]
        public void A_started_game_has_farms_workers_buildings_and_filled_fields_and_waits_for_the_start_player()
        {
            var table = new Table("Kontor", "Gestuet");
            Game game = table.Game;

            foreach (Player player in game.Players.Values)
            {
                Assert.Equal(6, player.Farm.FarmFields.Count);
                Assert.True(player.Farm.Buildings.ContainsKey(BuildingType.Wohnhuette));
                Assert.Equal(3, player.ActionsLeft);
            }
            // The player image comes from the PlayerIdNamePic passed in by Table.
            Assert.Equal("anna.png", game.Players[game.PlayerOneID].ImageUrl);
            Assert.Equal(new[] { BuildingType.Fachwerkhaus, BuildingType.Lagerstaette, BuildingType.Schutzhuette, BuildingType.Liegestallung, BuildingType.Kontor, BuildingType.Gestuet },
                         game.AvailableBuildings);
            Assert.Equal(1, game.ActionFields[ActionFieldType.StartspielerHolz].RessourcePool.Ressources[RessourceType.Wood]);
            Assert.Equal(3, game.ActionFields[ActionFieldType.Holz3].RessourcePool.Ressources[RessourceType.Wood]);
            Assert.Equal(0, game.CurrentRound);
            Assert.Equal(GamePhase.Work, game.GamePhase);
            Assert.Equal(game.PlayerOneID, game.StartPlayer);
            Assert.Equal(game.StartPlayer, game.CurrentPlayer);
            Assert.Equal(game.CurrentPlayer, table.Calls.Calls.Last(call => call.Name == "DisplayWorkPhase").Args[0]);
        }
    }
}
