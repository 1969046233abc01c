/*
 * Checks where animals can be placed on farm fields, and what happens to animals that have no
 * place when an action ends. The first fact places sheep on the Wohnhuette, tries to overfill it,
 * tries an empty field, and then removes the sheep, reading the exception messages. The second
 * fact lets a worker action place part of anna's sheep, ends her action, and expects the rest to
 * be lost and the turn to pass to bert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.Model;
using Xunit;

namespace garvoVo.Logic.ABV.Tests
{
    public class AnimalTests
    {
        [Fact]
        public void Animals_are_placed_and_removed_within_the_capacity_of_a_field()
        {
            var table = new Table();
            Player anna = table.Current;
            // The two sheep are only in the pool; PlacedAnimals counts the sheep that stand on
            // fields.
            anna.Farm.RessourcePool.Animals[AnimalType.Sheep] = 2;
            int house = anna.Farm.Buildings[BuildingType.Wohnhuette];
            int open = table.EmptyField(anna).Id;

            GameLogicController.PlaceAnimal(table.Game, anna.Id, AnimalType.Sheep, house, 1, table.Host);
            Assert.Equal(1, anna.Farm.PlacedAnimals[AnimalType.Sheep]);
            Assert.Equal(1, anna.Farm.FarmFields[house].CurrentAnimalsPresent[AnimalType.Sheep]);
            // The Wohnhuette takes one sheep here, so a second sheep fails with "No more place".
            Assert.Contains("No more place", Assert.Throws<Exception>(() => GameLogicController.PlaceAnimal(table.Game, anna.Id, AnimalType.Sheep, house, 1, table.Host)).Message);
            // An empty field has no capacity entry for sheep at all, so placing one fails instead
            // of finding zero room.
            Assert.Contains("not present in the farmfield capacities", Assert.Throws<Exception>(() => GameLogicController.PlaceAnimal(table.Game, anna.Id, AnimalType.Sheep, open, 1, table.Host)).Message);
            // Asking for two sheep at once on the full field fails with a message that names the
            // count.
            Assert.Contains("Cant place 2", Assert.Throws<Exception>(() => GameLogicController.PlaceAnimal(table.Game, anna.Id, AnimalType.Sheep, house, 2, table.Host)).Message);

            GameLogicController.RemoveAnimal(table.Game, anna.Id, AnimalType.Sheep, house, 1, table.Host);
            Assert.Equal(0, anna.Farm.PlacedAnimals[AnimalType.Sheep]);
            // When the last sheep is removed, its key leaves the field's dictionary instead of
            // staying as Sheep = 0.
            Assert.Empty(anna.Farm.FarmFields[house].CurrentAnimalsPresent);
            // Removing from a field with no sheep left throws.
            Assert.Throws<Exception>(() => GameLogicController.RemoveAnimal(table.Game, anna.Id, AnimalType.Sheep, house, 1, table.Host));
        }

        [Fact]
        public void Animals_that_find_no_place_are_lost_when_the_player_ends_the_action()
        {
            var table = new Table();
            Player anna = table.Current, bert = table.Other;
            anna.Farm.RessourcePool.Animals[AnimalType.Sheep] = 2;

            // The Holz3 action finishes with DisplayActionDone for anna, and one of her two sheep
            // gets placed.
            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Holz3, anna.Id, table.Host);
            Assert.Equal(anna.Id, table.Calls.Calls.Last().Args[0]);
            Assert.Equal("DisplayActionDone", table.Calls.Calls.Last().Name);
            Assert.Equal(1, anna.Farm.PlacedAnimals[AnimalType.Sheep]);

            // Ending the action drops the unplaced sheep, taking the pool from 2 to 1, reports
            // {Sheep: 1} in a single DisplayLostAnimals call, and makes bert the current player.
            GameLogicController.EndAction(table.Game, anna.Id, table.Host);

            Assert.Equal(1, anna.Farm.RessourcePool.Animals[AnimalType.Sheep]);
            Assert.Equal(new Dictionary<AnimalType, int> { [AnimalType.Sheep] = 1 }, table.Calls.Calls.Single(call => call.Name == "DisplayLostAnimals").Args[0]);
            Assert.Equal(bert.Id, table.Game.CurrentPlayer);
        }
    }
}
