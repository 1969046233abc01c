/*
 * Tests what happens when a round ends. Once every worker is placed, the action fields are freed,
 * animals breed, and the next round starts after any player input that breeding or filling needs.
 * Each test sets up a Table with animals or buildings and calls FinishWorkPhase. It then checks
 * the Game model and the message calls the Recorder captured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.Model;
using Xunit;

namespace garvoVo.Logic.ABV.Tests
{
    public class RoundTests
    {
        /// <summary>
        /// Anna ends up with two sheep and one cow, so only the sheep form a pair. The
        /// DisplayBreeding call must name sheep alone with one newborn. The game then stays in
        /// Breed1 with the controls on Anna until her EndTurn moves the game into round 1.
        /// </summary>
        [Fact]
        public void After_the_last_worker_the_fields_are_freed_animals_breed_and_the_next_round_starts_with_refilled_fields()
        {
            var table = new Table();
            Player anna = table.Current, bert = table.Other;
            table.GiveAnimals(anna, AnimalType.Sheep, 2);
            anna.Farm.RessourcePool.Animals[AnimalType.Cow] = 1;
            GameLogicController.PlaceAnimal(table.Game, anna.Id, AnimalType.Cow, anna.Farm.Buildings[BuildingType.Wohnhuette], 1, table.Host);

            table.FinishWorkPhase();

            Assert.True(table.Calls.Saw("DisplayReturnPhase"));
            Assert.All(table.Game.ActionFields.Values, field => Assert.Equal(Guid.Empty, field.OccupiedBy));
            Assert.Equal(GamePhase.Breed1, table.Game.GamePhase);
            Assert.Equal(new Dictionary<AnimalType, int> { [AnimalType.Sheep] = 1 }, table.Calls.Calls.Single(call => call.Name == "DisplayBreeding").Args[0]);
            Assert.Equal(anna.Id, table.Calls.Calls.Last(call => call.Name == "DisplayPlayerControls").Args[0]);
            Assert.Equal(1, anna.Stats.AnimalBred[AnimalType.Sheep]);

            // After Anna's EndTurn the new round begins. Holz3 holds 3 wood again, Erweitern holds
            // 2 borders, every player has 3 actions, and the start player moves first.
            GameLogicController.EndTurn(table.Game, anna.Id, table.Host);

            Assert.Equal(2, anna.Farm.RessourcePool.Animals[AnimalType.Sheep]);
            Assert.Equal(1, anna.Farm.RessourcePool.Animals[AnimalType.Cow]);
            Assert.True(table.Calls.Saw("DisplayTurnEnded"));
            Assert.Equal(1, table.Game.CurrentRound);
            Assert.Equal(GamePhase.Work, table.Game.GamePhase);
            Assert.Equal(3, table.Game.ActionFields[ActionFieldType.Holz3].RessourcePool.Ressources[RessourceType.Wood]);
            Assert.Equal(2, table.Game.ActionFields[ActionFieldType.Erweitern].RessourcePool.Borders);
            Assert.All(table.Game.Players.Values, player => Assert.Equal(3, player.ActionsLeft));
            Assert.Equal(table.Game.StartPlayer, table.Game.CurrentPlayer);
        }

        /// <summary>
        /// Two sheep and two cows each produce a newborn, but exactly one of the two stays
        /// unplaced. DisplayBreeding's arguments after the first are Anna's id and true, which the
        /// test name reads as the player placing the animals herself.
        /// </summary>
        [Fact]
        public void The_player_places_the_newborn_animals_himself_when_two_kinds_are_left_one_free_field()
        {
            var table = new Table();
            Player anna = table.Current;
            table.GiveAnimals(anna, AnimalType.Sheep, 2);
            table.GiveAnimals(anna, AnimalType.Cow, 2);

            table.FinishWorkPhase();

            Assert.Equal(new object[] { anna.Id, true }, table.Calls.Calls.Single(call => call.Name == "DisplayBreeding").Args.Skip(1));
            Assert.Equal(1, PlayerController.GetUnplacedAnimals(anna).Values.Sum());
        }

        /// <summary>
        /// Besamungsstation lowers Anna's MinAnimalToReproduce to 1, so her single cow becomes 2.
        /// Bert's single cow stays at 1. Round 1 is reached with no EndTurn, so no player input was
        /// needed here.
        /// </summary>
        [Fact]
        public void With_Besamungsstation_a_single_animal_breeds()
        {
            var table = new Table("Besamungsstation");
            Player anna = table.Current, bert = table.Other;
            table.Build(anna, BuildingType.Besamungsstation);
            table.GiveAnimals(anna, AnimalType.Cow, 1);
            table.GiveAnimals(bert, AnimalType.Cow, 1);

            table.FinishWorkPhase();

            Assert.Equal(1, anna.MinAnimalToReproduce);
            Assert.Equal(2, anna.Farm.RessourcePool.Animals[AnimalType.Cow]);
            Assert.Equal(1, bert.Farm.RessourcePool.Animals[AnimalType.Cow]);
            Assert.Equal(1, table.Game.CurrentRound);
        }

        [Fact]
        public void Before_the_sixth_round_Hofbrunnen_gives_its_owner_a_free_trough()
        {
            var table = new Table("Hofbrunnen");
            Player anna = table.Current, bert = table.Other;
            // Anna's move passes the turn to Bert, which lets Build place Bert's worker.
            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Holz3, anna.Id, table.Host);
            table.Build(bert, BuildingType.Hofbrunnen);
            foreach (FarmField field in anna.Farm.FarmFields.Values)
                field.FutterTrog = true;
            // Setting the round to 4 makes the round that follows number 5, the sixth when rounds
            // are counted from 0. FinishWorkPhase stops as soon as the phase leaves Work, here at
            // BeforeFill2.
            table.Game.CurrentRound = 4;

            table.FinishWorkPhase();

            Assert.Equal(GamePhase.BeforeFill2, table.Game.GamePhase);
            // The last recorded call carries 1, an empty price, Bert's id and 1. Bert places the
            // trough on one empty field, which lets round 5 start and lowers the trough supply
            // from Table's 10 to 9.
            Assert.Equal(new object[] { 1, new Dictionary<RessourceType, int>(), bert.Id, 1 }, table.Calls.Calls.Last().Args);
            GameLogicController.CompleteActionPlaceObjects(table.Game, bert.Id, new List<int> { table.EmptyField(bert).Id }, table.Host);
            Assert.Equal(5, table.Game.CurrentRound);
            Assert.Equal(9, table.Game.FutterTrogLeft);
        }
    }
}
