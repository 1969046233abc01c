/*
 * Checks how replies complete the actions that the logic requests. The cases are Bauschreinerei's
 * optional move of a trough or a stall, Baubetrieb's stall built on a trough, a ressource and an
 * animal chosen through Hofladen, and a repeatable fence action ended early next to a trough
 * placement that can't be skipped. Each fact builds a special building through Table. It then
 * answers with the GameLogicController completion method that matches the last host request in
 * table.Calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.Model;
using Xunit;

namespace garvoVo.Logic.ABV.Tests
{
    public class AnswerTests
    {
        [Fact]
        public void With_Bauschreinerei_a_player_moves_a_trough_or_a_stall_when_he_answers_yes()
        {
            var table = new Table("Bauschreinerei");
            Player anna = table.Current, bert = table.Other;
            table.Build(anna, BuildingType.Bauschreinerei);
            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Holz3, bert.Id, table.Host);
            // A trough in the top row, a stall in the middle row and a second free top field are
            // set up by hand; StallBuilt = 1 counts the stall that was set straight onto its
            // field.
            FarmField trough = table.EmptyField(anna, RowType.Top), stall = table.EmptyField(anna, RowType.Middle);
            trough.FutterTrog = true;
            stall.Building = BuildingType.Stall;
            FarmField free = table.EmptyField(anna, RowType.Top);
            anna.Farm.StallBuilt = 1;

            GameLogicController.AdditionalAction(table.Game, anna.Id, "Optional_Bauschreinerei", table.Host);
            // The additional action first asks a yes or no question; the request carries the
            // action name and anna's id.
            Assert.Equal(new object[] { "Optional_Bauschreinerei", anna.Id }, table.Calls.Calls.Last().Args);
            // Answering no ends the action, and no move request follows.
            GameLogicController.CompleteActionOptional(table.Game, anna.Id, false, table.Host);
            Assert.False(table.Calls.Saw("InteractionMoveStallOrThrough"));

            GameLogicController.AdditionalAction(table.Game, anna.Id, "Optional_Bauschreinerei", table.Host);
            GameLogicController.CompleteActionOptional(table.Game, anna.Id, true, table.Host);
            // After yes, the move request goes to anna; with true as the last argument,
            // CompleteActionMoveStallTrough moves the trough to the free field.
            Assert.Equal(anna.Id, table.Calls.Calls.Last(call => call.Name == "InteractionMoveStallOrThrough").Args[0]);
            GameLogicController.CompleteActionMoveStallTrough(table.Game, anna.Id, trough.Id, free.Id, true, table.Host);

            Assert.False(trough.FutterTrog);
            Assert.True(free.FutterTrog);

            GameLogicController.AdditionalAction(table.Game, anna.Id, "Optional_Bauschreinerei", table.Host);
            GameLogicController.CompleteActionOptional(table.Game, anna.Id, true, table.Host);
            // With false the same call moves the stall instead, here onto the field the trough has
            // just left.
            GameLogicController.CompleteActionMoveStallTrough(table.Game, anna.Id, stall.Id, trough.Id, false, table.Host);

            Assert.Equal(BuildingType.None, stall.Building);
            Assert.Equal(BuildingType.Stall, trough.Building);
            // The move closes with DisplayActionDone for anna.
            Assert.Equal(anna.Id, table.Calls.Calls.Last().Args[0]);
            Assert.Equal("DisplayActionDone", table.Calls.Calls.Last().Name);
            // Anna has not built Baubetrieb, so its additional action is refused.
            Assert.Contains("doesn't have the action", Assert.Throws<Exception>(() => GameLogicController.AdditionalAction(table.Game, anna.Id, "Optional_Baubetrieb", table.Host)).Message);
        }

        [Fact]
        public void With_Baubetrieb_a_player_builds_a_stall_on_a_chosen_trough_for_two_stone()
        {
            var table = new Table("Baubetrieb");
            Player anna = table.Current, bert = table.Other;
            table.Build(anna, BuildingType.Baubetrieb);
            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Holz3, bert.Id, table.Host);
            // Give's first argument is wood (the Futterstation test reads three wood back), so
            // this gives three stone; the stall costs two, which leaves the 1 asserted below.
            table.Give(anna, 0, 3, 0);
            FarmField trough = table.EmptyField(anna, RowType.Top);
            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Futtertrog, anna.Id, table.Host);
            GameLogicController.CompleteActionPlaceObjects(table.Game, anna.Id, new List<int> { trough.Id }, table.Host);
            int stallsLeft = table.Game.StallStallungLeft;
            // Anna is still the current player after her trough is placed, so her additional
            // action comes in the same turn.
            Assert.Equal(anna.Id, table.Game.CurrentPlayer);

            GameLogicController.AdditionalAction(table.Game, anna.Id, "Optional_Baubetrieb", table.Host);
            GameLogicController.CompleteActionOptional(table.Game, anna.Id, true, table.Host);
            // Yes leads to InteractionPlaceBuilding, and the reply names the trough field that the
            // stall goes onto.
            Assert.Equal("InteractionPlaceBuilding", table.Calls.Calls.Last().Name);
            GameLogicController.CompleteActionPlaceObjects(table.Game, anna.Id, new List<int> { trough.Id }, table.Host);

            Assert.Equal(BuildingType.Stall, trough.Building);
            Assert.Equal(1, anna.Farm.RessourcePool.Ressources[RessourceType.Stone]);
            Assert.Equal(1, anna.Farm.StallBuilt);
            // One stall leaves the shared supply, and after that the turn passes to bert.
            Assert.Equal(stallsLeft - 1, table.Game.StallStallungLeft);
            Assert.Equal(bert.Id, table.Game.CurrentPlayer);
        }

        [Fact]
        public void Chosen_ressources_and_animals_are_earned()
        {
            var table = new Table("Hofladen");
            Player anna = table.Current;
            table.Build(anna, BuildingType.Hofladen);

            // Building Hofladen asks anna to choose a ressource straight away, without placing a
            // worker.
            Assert.Equal(anna.Id, table.Calls.Calls.Last().Args[0]);
            Assert.Equal("InteractionPlayerEarnChosenRessource", table.Calls.Calls.Last().Name);
            GameLogicController.CompleteActionChooseRessource(table.Game, anna.Id, RessourceType.Reed, table.Host);
            Assert.Equal(1, anna.Farm.RessourcePool.Ressources[RessourceType.Reed]);

            // The animal choice that follows offers four animal types.
            Assert.Equal(4, ((List<AnimalType>)table.Calls.Calls.Last(call => call.Name == "InteractionPlayerChoseAnimal").Args[0]).Count);
            GameLogicController.CompleteActionChooseAnimal(table.Game, anna.Id, AnimalType.Horse, table.Host);
            // The chosen horse goes into the pool and is placed at once, and no action is left
            // open for anna.
            Assert.Equal(1, anna.Farm.RessourcePool.Animals[AnimalType.Horse]);
            Assert.Equal(1, anna.Farm.PlacedAnimals[AnimalType.Horse]);
            Assert.Null(table.Round(anna).ActionToComplete);
        }

        [Fact]
        public void A_repeatable_action_is_done_without_using_it_all_and_a_free_placement_is_not()
        {
            var table = new Table("Futterstation");
            Player anna = table.Current, bert = table.Other;
            table.Give(anna, 3, 0, 0);

            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Zaeune, anna.Id, table.Host);
            // Ending Zaeune at once with CompleteActionDone leaves anna with all three wood and 9
            // borders, and passes the turn to bert.
            GameLogicController.CompleteActionDone(table.Game, anna.Id, table.Host);

            Assert.Equal(3, anna.Farm.RessourcePool.Ressources[RessourceType.Wood]);
            Assert.Equal(9, anna.Farm.RessourcePool.Borders);
            Assert.Equal(bert.Id, table.Game.CurrentPlayer);

            table.Build(bert, BuildingType.Futterstation);
            Assert.Equal("InteractionPlaceFutterTrog", table.Calls.Calls.Last().Name);
            // The trough request from Futterstation is not repeatable, so CompleteActionDone can't
            // end it.
            Assert.Equal("Action to complete is not repeatable", Assert.Throws<Exception>(() => GameLogicController.CompleteActionDone(table.Game, bert.Id, table.Host)).Message);
            // Placing the trough on an empty field leaves 9 in the shared supply, and bert's wood
            // stays at 0.
            GameLogicController.CompleteActionPlaceObjects(table.Game, bert.Id, new List<int> { table.EmptyField(bert).Id }, table.Host);
            Assert.Equal(9, table.Game.FutterTrogLeft);
            Assert.Equal(0, bert.Farm.RessourcePool.Ressources[RessourceType.Wood]);
        }
    }
}
