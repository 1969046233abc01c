/*
 * Plays whole games between pairs of computer players through AIGameHost, and checks single AI
 * decisions against a prepared Table. Each theory row names the first AI, the second AI and four
 * special buildings separated by commas. The host writes its progress into a log that the
 * assertions read. The two facts change the farm or the action fields by hand, call one AI
 * decision and read the host call that it produced from table.Calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.ABV.AI;
using garvoVo.Logic.ABV.Controllers;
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
            // The host is given log.Add, so each line it reports is added to this list; the test
            // expects "Round 8" among those lines and the winner line as the last one.
            var log = new List<string>();
            // Split(',') turns a row such as "Kontor,Eckhaus,Gestuet,Knechthuette" into the four
            // building names the game is played with.
            Game game = new AIGameHost(log.Add).Play(AIGameHost.CreateAI(first), AIGameHost.CreateAI(second), buildings.Split(',').ToList());

            Assert.Equal(GamePhase.End, game.GamePhase);
            Assert.Contains("Round 8", log);
            // Each player must end with four animal count score entries, which shows that scoring
            // ran for both players.
            Assert.All(game.Players.Values, player => Assert.Equal(4, player.ABVScoreDetail.AnimalCountScores.Count));
            Player winner = game.Players[game.MetaGameInfos.WinnerId];
            // The winner must have rank 1, and no player may score above the winner; the <= lets a
            // tie pass.
            Assert.Equal(1, game.MetaGameInfos.PlayerIdRankDictionary[winner.Id]);
            Assert.True(game.Players.Values.All(player => player.Score <= winner.Score));
            Assert.Equal("Winner: " + winner.Name, log.Last());
        }

        [Fact]
        public void Hanno_asks_only_for_free_fields_and_for_offered_animals()
        {
            var table = new Table();
            Player anna = table.Current, bert = table.Other;
            var hanno = new ABVHannoAI();
            // A stall two fields above the Wohnhuette, bert on Erweitern and round 2 set the state
            // in which Hanno picks a field.
            FarmController.GetWohnhuetteFarmField(anna.Farm).TopNeighbour(anna.Farm).TopNeighbour(anna.Farm).Building = BuildingType.Stall;
            table.Game.ActionFields[ActionFieldType.Erweitern].OccupiedBy = bert.Id;
            table.Game.CurrentRound = 2;

            hanno.DoPlaceWorker(table.Game, anna, table.Host);
            // Args[1] of the last RequestPlaceWorker call is read as the chosen ActionFieldType,
            // and that field must have no occupant.
            Assert.Equal(Guid.Empty, table.Game.ActionFields[(ActionFieldType)table.Calls.Calls.Last(call => call.Name == "RequestPlaceWorker").Args[1]].OccupiedBy);

            table.Game.CurrentRound = 0;
            // With round 0 and only Pig and Cow offered, the test expects Hanno's answer to carry
            // Pig in Args[1].
            hanno.DoPlayerEarnChosenAnimal(table.Game, anna, new List<AnimalType> { AnimalType.Pig, AnimalType.Cow }, table.Host);
            Assert.Equal(AnimalType.Pig, table.Calls.Calls.Last().Args[1]);
        }

        [Fact]
        public void The_template_AI_without_a_fence_goal_declines_the_free_fence_of_Reiterhof()
        {
            var table = new Table("Reiterhof");
            Player anna = table.Current;
            table.Build(anna, BuildingType.Reiterhof);
            table.GiveAnimals(anna, AnimalType.Horse, 2);
            // Anna has Reiterhof and two horses, so finishing the work phase must end with an
            // Optional_Reiterhof request.
            table.FinishWorkPhase();
            Assert.Equal("Optional_Reiterhof", table.Calls.Calls.Last().Args[0]);

            // The template AI answers (anna.Id, false), which declines the offer; the answer is
            // then passed on by hand, and breeding must be displayed after it.
            new ABVTemplateAI().DoOptional(table.Game, anna, table.Host);
            Assert.Equal(new object[] { anna.Id, false }, table.Calls.Calls.Last().Args);
            GameLogicController.CompleteActionOptional(table.Game, anna.Id, false, table.Host);
            Assert.True(table.Calls.Saw("DisplayBreeding"));
        }
    }
}
