using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.ABV.Examples;
using garvoVo.Logic.ABV.Model;
using Xunit;

namespace garvoVo.Logic.ABV.Tests
{
    public class AIGameTests
    {
        [Theory]
        [InlineData("Hanno", "Template", "Kontor,Eckhaus,Gestuet,Knechthuette")]
        [InlineData("Test", "Hanno", "Anlehnhaus,Viehmarkt,Futterstation,Hofladen")]
        [InlineData("Template", "Test", "Bauschreinerei,Baubetrieb,Wohnstallhaus,Gutshof")]
        public void A_computer_player_plays_a_whole_game_through_the_host(string first, string second, string buildings)
        {
            var log = new List<string>();
            Game game = new AIGameHost(log.Add).Play(AIGameHost.CreateAI(first), AIGameHost.CreateAI(second), buildings.Split(',').ToList());

            Assert.Equal(GamePhase.End, game.GamePhase);
            Assert.Contains("Round 8", log);
            Assert.All(game.Players.Values, player => Assert.Equal(4, player.ABVScoreDetail.AnimalCountScores.Count));
            Player winner = game.Players[game.MetaGameInfos.WinnerId];
            Assert.Equal(1, game.MetaGameInfos.PlayerIdRankDictionary[winner.Id]);
            Assert.True(game.Players.Values.All(player => player.Score <= winner.Score));
            Assert.Equal("Winner: " + winner.Name, log.Last());
        }
    }
}
