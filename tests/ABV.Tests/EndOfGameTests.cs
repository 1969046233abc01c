/*
 * Checks the end of a game: scoring after the final round, the building and expansion parts of a
 * score, surrender, and an end forced by due time. Each fact reads the result from MetaGameInfos
 * (GameEnded, WinnerId and PlayerIdRankDictionary), from the players' Score and ABVScoreDetail, or
 * from the arguments of DisplayEndGame.
 */
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.Model;
using Xunit;

namespace garvoVo.Logic.ABV.Tests
{
    public class EndOfGameTests
    {
        [Fact]
        public void After_the_last_round_the_scores_are_computed_and_the_winner_is_ranked()
        {
            var table = new Table();
            Player anna = table.Current, bert = table.Other;
            // FinalRoundIndex 0 makes the current round the last one, so finishing the work phase
            // ends the game.
            table.Game.FinalRoundIndex = 0;
            table.GiveAnimals(anna, AnimalType.Sheep, 4);

            table.FinishWorkPhase();

            Assert.Equal(GamePhase.End, table.Game.GamePhase);
            Assert.True(table.Game.MetaGameInfos.GameEnded);
            // With four sheep, anna scores 5 - 3 * 3 = -4. Bert has no animals and scores -12,
            // which is -3 for each of four types, in line with the Horse bonus of -3 asserted
            // below.
            Assert.Equal(5 - 3 * 3, anna.Score);
            Assert.Equal(-12, bert.Score);
            Assert.Equal(anna.Id, table.Game.MetaGameInfos.WinnerId);
            // The winner gets rank 1 and the other player 0, not 2.
            Assert.Equal(new Dictionary<System.Guid, int> { [anna.Id] = 1, [bert.Id] = 0 }, table.Game.MetaGameInfos.PlayerIdRankDictionary);
            object[] end = table.Calls.Calls.Single(call => call.Name == "DisplayEndGame").Args;
            // After the first two arguments, DisplayEndGame carries both scores, anna's id as the
            // winner, and then true and false.
            Assert.Equal(new object[] { anna.Score, bert.Score, anna.Id, true, false }, end.Skip(2));
        }

        [Fact]
        public void Buildings_and_full_columns_of_farm_expansions_score()
        {
            var table = new Table("Kontor");
            Player anna = table.Current;
            table.Build(anna, BuildingType.Kontor);
            // A new column is added on the left and filled: a stall on its top field and troughs
            // on the two fields below.
            FarmController.AddFarmFieldRow(anna.Farm, BorderDirection.Left, table.Game);
            FarmField expansion = anna.Farm.LastTopLeftField();
            expansion.Building = BuildingType.Stall;
            anna.Farm.StallBuilt = 1;
            expansion.BottomNeighbour(anna.Farm).FutterTrog = true;
            expansion.BottomNeighbour(anna.Farm).BottomNeighbour(anna.Farm).FutterTrog = true;

            GameLogicController.CalculatePlayerScore(table.Game, table.Host, new KeyValuePair<System.Guid, Player>(anna.Id, anna));

            // The full column scores 4.
            Assert.Equal(4, anna.ABVScoreDetail.FarmFieldsFullScore);
            // The expected building score is written as 7 - 2 plus the stall's ScoreValue from
            // AllBuildings.
            Assert.Equal(7 - 2 + table.Game.AllBuildings[BuildingType.Stall].ScoreValue, anna.ABVScoreDetail.BuildingScore);
            Assert.Equal(-3, anna.ABVScoreDetail.AnimalBonusScores[AnimalType.Horse]);
            // The total adds the building score, the column's 4, and -12 for having none of the
            // four animal types.
            Assert.Equal(anna.ABVScoreDetail.BuildingScore + 4 - 12, anna.Score);
        }

        [Fact]
        public void Surrender_makes_the_other_player_the_winner()
        {
            var table = new Table();
            Player anna = table.Current, bert = table.Other;

            // After anna surrenders, bert wins with rank 1, anna has rank 0, and the last three
            // arguments of DisplayEndGame are bert's id, true and true.
            GameLogicController.Surrender(table.Game, anna.Id, table.Host);

            Assert.True(table.Game.MetaGameInfos.GameEnded);
            Assert.Equal(bert.Id, table.Game.MetaGameInfos.WinnerId);
            Assert.Equal(0, table.Game.MetaGameInfos.PlayerIdRankDictionary[anna.Id]);
            Assert.Equal(1, table.Game.MetaGameInfos.PlayerIdRankDictionary[bert.Id]);
            Assert.Equal(new object[] { bert.Id, true, true }, table.Calls.Calls.Single(call => call.Name == "DisplayEndGame").Args.Skip(4));
        }

        [Fact]
        public void The_game_ends_when_its_time_is_due_with_the_winner_it_is_given()
        {
            var table = new Table();
            Player anna = table.Current, bert = table.Other;

            // The winner is the id that is passed in, here bert, even though anna is the current
            // player.
            GameLogicController.EndGameBecauseOfDueTime(table.Game, bert.Id, table.Host);

            Assert.True(table.Game.MetaGameInfos.GameEnded);
            Assert.Equal(bert.Id, table.Game.MetaGameInfos.WinnerId);
            Assert.Equal(new Dictionary<System.Guid, int> { [bert.Id] = 1, [anna.Id] = 0 }, table.Game.MetaGameInfos.PlayerIdRankDictionary);
        }
    }
}
