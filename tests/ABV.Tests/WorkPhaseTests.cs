/*
 * Tests single moves in the Work phase. Gathering fields, fences, field expansion, stalls, troughs
 * and two discount buildings are covered. Each test places a worker with PlaceWorker and answers
 * any follow-up request with the matching CompleteAction call. It then checks resources, supplies,
 * statistics and whose turn it is. Where the player's question matters, the arguments of the last
 * recorded Interaction call are checked too.
 */
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.Model;
using Xunit;

namespace garvoVo.Logic.ABV.Tests
{
    public class WorkPhaseTests
    {
        /// <summary>
        /// Holz3 moves its 3 wood to Anna, leaves 0 on the field and marks it as hers.
        /// StartspielerHolz gives Bert 1 wood and makes him the start player. The move still
        /// returns to Anna, who now has 2 actions left.
        /// </summary>
        [Fact]
        public void A_worker_on_a_gathering_field_takes_its_ressources_and_the_move_goes_to_the_other_player()
        {
            var table = new Table();
            Player anna = table.Current, bert = table.Other;

            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Holz3, anna.Id, table.Host);
            GameLogicController.PlaceWorker(table.Game, ActionFieldType.StartspielerHolz, bert.Id, table.Host);

            Assert.Equal(3, anna.Farm.RessourcePool.Ressources[RessourceType.Wood]);
            Assert.Equal(1, bert.Farm.RessourcePool.Ressources[RessourceType.Wood]);
            Assert.Equal(0, table.Game.ActionFields[ActionFieldType.Holz3].RessourcePool.Ressources[RessourceType.Wood]);
            Assert.Equal(anna.Id, table.Game.ActionFields[ActionFieldType.Holz3].OccupiedBy);
            Assert.Equal(bert.Id, table.Game.StartPlayer);
            Assert.Equal(anna.Id, table.Game.CurrentPlayer);
            Assert.Equal(2, anna.ActionsLeft);
            Assert.Equal(3, anna.Stats.RessourceCollected[RessourceType.Wood]);
        }

        /// <summary>
        /// No follow-up call is needed. The cow lands on the Wohnhuette field and the turn passes
        /// straight to Bert.
        /// </summary>
        [Fact]
        public void A_worker_on_an_animal_field_takes_its_animal_and_places_it_where_there_is_room()
        {
            var table = new Table();
            Player anna = table.Current, bert = table.Other;

            GameLogicController.PlaceWorker(table.Game, ActionFieldType.RinderundSchweinezucht, anna.Id, table.Host);

            Assert.Equal(1, anna.Farm.RessourcePool.Animals[AnimalType.Cow]);
            Assert.Equal(1, anna.Farm.PlacedAnimals[AnimalType.Cow]);
            Assert.Equal(1, FarmController.GetWohnhuetteFarmField(anna.Farm).CurrentAnimalsPresent[AnimalType.Cow]);
            Assert.Equal(1, anna.Stats.AnimalGathered[AnimalType.Cow]);
            Assert.Equal(bert.Id, table.Game.CurrentPlayer);
        }

        [Fact]
        public void Fences_are_placed_on_the_chosen_borders_and_paid_in_wood()
        {
            var table = new Table();
            Player anna = table.Current, bert = table.Other;
            table.Give(anna, 3, 0, 0);
            FarmField field = table.EmptyField(anna, RowType.Top);
            // The Top and Left borders of a top-row field are two fences.
            var borders = new List<int> { field.FarmFieldBorders[BorderDirection.Top], field.FarmFieldBorders[BorderDirection.Left] };

            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Zaeune, anna.Id, table.Host);
            // The request carries 3, a price of {Wood: 1}, Anna's id and 0.
            Assert.Equal(new object[] { 3, new Dictionary<RessourceType, int> { [RessourceType.Wood] = 1 }, anna.Id, 0 },
                         table.Calls.Calls.Last(call => call.Name == "InteractionPlaceBorder").Args);
            GameLogicController.CompleteActionPlaceObjects(table.Game, anna.Id, borders, table.Host);

            Assert.All(borders, id => Assert.True(anna.Farm.FarmFieldBorders[id].Occupied));
            // Two fences at 1 wood each take Anna from 3 wood to 1. Her border supply ends at 7,
            // and the turn passes to Bert.
            Assert.Equal(1, anna.Farm.RessourcePool.Ressources[RessourceType.Wood]);
            Assert.Equal(7, anna.Farm.RessourcePool.Borders);
            Assert.Equal(bert.Id, table.Game.CurrentPlayer);
        }

        [Fact]
        public void Erweitern_adds_a_row_of_farm_fields_in_the_chosen_direction()
        {
            var table = new Table();
            Player anna = table.Current;
            // The id of the current top-left field is kept, so the new row can be found to its
            // left.
            int leftmost = anna.Farm.LastTopLeftFieldId;

            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Erweitern, anna.Id, table.Host);
            GameLogicController.CompleteActionChooseDirection(table.Game, anna.Id, BorderDirection.Left, table.Host);

            // One left row takes the farm from 6 to 9 fields and the expansions left from 5 to 4.
            // The new top-left field is the left neighbour of the old one.
            Assert.Equal(9, anna.Farm.FarmFields.Count);
            Assert.Equal(4, table.Game.EarnFarmFieldsLeft);
            Assert.Equal(anna.Farm.LastTopLeftFieldId, anna.Farm.FarmFields[leftmost].LeftNeighbour(anna.Farm).Id);
            Assert.Equal(10, anna.Farm.RessourcePool.Borders);
        }

        [Fact]
        public void Stallbau_builds_a_stall_that_Stallungen_upgrades()
        {
            var table = new Table();
            Player anna = table.Current, bert = table.Other;
            // The pool is 5 wood, 3 stone and 1 reed.
            table.Give(anna, 5, 3, 1);
            FarmField field = table.EmptyField(anna, RowType.Middle);

            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Stallbau, anna.Id, table.Host);
            GameLogicController.CompleteActionPlaceObjects(table.Game, anna.Id, new List<int> { field.Id }, table.Host);

            Assert.Equal(BuildingType.Stall, field.Building);
            Assert.Equal(1, anna.Farm.StallBuilt);
            Assert.Equal(4, table.Game.StallStallungLeft);
            // Going from 5, 3, 1 to 5, 0, 0 shows the stall cost 3 stone and 1 reed. The stall and
            // stallung supply drops from 5 to 4.
            Assert.Equal(new[] { 5, 0, 0 }, anna.Farm.RessourcePool.Ressources.Values);

            // Bert's move hands the turn back to Anna for the upgrade.
            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Holz3, bert.Id, table.Host);
            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Stallungen, anna.Id, table.Host);
            GameLogicController.CompleteActionPlaceObjects(table.Game, anna.Id, new List<int> { field.Id }, table.Host);

            Assert.Equal(BuildingType.Stallung, field.Building);
            Assert.Equal(0, anna.Farm.StallBuilt);
            Assert.Equal(1, anna.Farm.StallungenBuilt);
            // Going from 5 wood to 0 shows the upgrade cost 5 wood.
            Assert.Equal(0, anna.Farm.RessourcePool.Ressources[RessourceType.Wood]);
        }

        [Fact]
        public void Futtertrog_places_troughs_the_first_free_and_each_further_for_three_wood()
        {
            var table = new Table();
            Player anna = table.Current;
            table.Give(anna, 4, 0, 0);
            // The first two fields without a building get the troughs.
            var fields = anna.Farm.FarmFields.Values.Where(field => field.Building == BuildingType.None).Take(2).Select(field => field.Id).ToList();

            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Futtertrog, anna.Id, table.Host);
            GameLogicController.CompleteActionPlaceObjects(table.Game, anna.Id, fields, table.Host);

            Assert.All(fields, id => Assert.True(anna.Farm.FarmFields[id].FutterTrog));
            // The first trough is free and the second costs 3 wood, so 4 wood becomes 1. The
            // supply drops from 10 to 8, and a trough field holds 1 animal of any kind.
            Assert.Equal(1, anna.Farm.RessourcePool.Ressources[RessourceType.Wood]);
            Assert.Equal(8, table.Game.FutterTrogLeft);
            Assert.Equal(1, anna.Farm.FarmFields[fields[0]].AnimalCapacities[AnimalType.Any]);

            var free = new Table();
            // A second game gives the current player a 3-wood discount. The first argument of
            // InteractionPlaceFutterTrog becomes 10, the full supply set in Table.
            free.Current.Discounts[RessourceType.Wood] = 3;
            GameLogicController.PlaceWorker(free.Game, ActionFieldType.Futtertrog, free.Current.Id, free.Host);
            Assert.Equal(10, free.Calls.Calls.Last(call => call.Name == "InteractionPlaceFutterTrog").Args[0]);
        }

        [Fact]
        public void With_a_wood_discount_Stallungen_upgrades_a_stall_for_a_wood_less()
        {
            var table = new Table("Saegewerk");
            Player anna = table.Current, bert = table.Other;
            // Building Saegewerk uses Anna's move, so Bert moves next to hand the turn back. The
            // stall and 4 wood are then set by hand.
            table.Build(anna, BuildingType.Saegewerk);
            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Holz3, bert.Id, table.Host);
            FarmField stall = table.EmptyField(anna, RowType.Middle);
            stall.Building = BuildingType.Stall;
            anna.Farm.StallBuilt = 1;
            table.Give(anna, 4, 0, 0);

            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Stallungen, anna.Id, table.Host);
            // The fourth argument of the upgrade request is 1.
            Assert.Equal(1, table.Calls.Calls.Last(call => call.Name == "InteractionUpgradeStall").Args[3]);
            GameLogicController.CompleteActionPlaceObjects(table.Game, anna.Id, new List<int> { stall.Id }, table.Host);
            GameLogicController.CompleteActionChooseRessource(table.Game, anna.Id, RessourceType.Wood, table.Host);

            Assert.Equal(BuildingType.Stallung, stall.Building);
            // After choosing wood for the discount, 4 wood goes to 0 for the upgrade. Without
            // Saegewerk the Stallbau test paid 5.
            Assert.Equal(0, anna.Farm.RessourcePool.Ressources[RessourceType.Wood]);
        }

        [Fact]
        public void With_Baustoffdepot_Baustoffe_also_takes_a_wood_from_a_free_Holz3()
        {
            var table = new Table("Baustoffdepot");
            Player anna = table.Current, bert = table.Other;
            table.Build(anna, BuildingType.Baustoffdepot);
            // Bert takes Stein1 so the turn returns to Anna, and Holz3 stays unoccupied.
            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Stein1, bert.Id, table.Host);

            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Baustoffe, anna.Id, table.Host);

            // Anna ends with 2 wood, 1 stone and 1 reed. One of the wood comes from the free
            // Holz3, whose wood drops from 3 to 2.
            Assert.Equal(new[] { 2, 1, 1 }, anna.Farm.RessourcePool.Ressources.Values);
            Assert.Equal(2, table.Game.ActionFields[ActionFieldType.Holz3].RessourcePool.Ressources[RessourceType.Wood]);
        }
    }
}
