/*
 * Checks what is handed to the host: the additional game data with the selected special buildings
 * and the expansions they need, an animal snapshot copied into another game's farm fields, and two
 * players' statistics combined into one.
 */
using System.Collections.Generic;
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.Messages.Messages;
using garvoVo.Logic.ABV.Model;
using Xunit;

namespace garvoVo.Logic.ABV.Tests
{
    public class HostDataTests
    {
        [Fact]
        public void The_host_gets_the_selected_special_buildings_and_the_expansions_they_need()
        {
            var table = new Table("Kontor", "Gestuet");

            var data = (ABVAdditionalGameData)Table.Logic.GetAdditionalGameData(table.Game);

            // The selected buildings come back in the order they were given to Table.
            Assert.Equal(new List<string> { "Kontor", "Gestuet" }, data.SelectedBuildings);
            // Kontor and Gestuet together need two expansions, Eckhaus alone needs one, and
            // Fachwerkhaus needs none.
            Assert.Equal(new List<string> { "com.ixmetia.abv.expansion1", "com.ixmetia.abv.expansion2" }, BuildingController.GetExpansionsFromBuildingList(data.SelectedBuildings));
            Assert.Equal(new List<string> { "com.ixmetia.abv.expansion2" }, BuildingController.GetExpansionsFromBuildingList(new List<string> { "Eckhaus" }));
            Assert.Empty(BuildingController.GetExpansionsFromBuildingList(new List<string> { "Fachwerkhaus" }));
            // With six names selected, the test expects AllBuildings to hold eleven entries.
            Assert.Equal(4, new Table("Kontor", "Gestuet", "Eckhaus", "Gasthaus", "Biohof", "Rentamt").Game.AllBuildings.Count - 7);
        }

        [Fact]
        public void An_animal_snapshot_gives_another_game_the_same_animals_per_field()
        {
            var table = new Table();
            Player anna = table.Current;
            table.GiveAnimals(anna, AnimalType.Sheep, 2);
            table.GiveAnimals(anna, AnimalType.Horse, 1);
            // The snapshot comes from the first table.
            var snapshot = new AnimalSnapshotMessage(table.Game);
            var other = new Table();
            Dictionary<int, FarmField> fields = other.Game.Players[other.Game.PlayerOneID].Farm.FarmFields;
            // The other game's Wohnhuette first gets a cow, so copying the snapshot must also
            // clear animals that the snapshot doesn't hold.
            fields[other.Game.Players[other.Game.PlayerOneID].Farm.Buildings[BuildingType.Wohnhuette]].CurrentAnimalsPresent[AnimalType.Cow] = 1;

            snapshot.UpdateFarmFieldsFromString(fields, snapshot.P1FieldInfos);

            // After the copy, every field must hold exactly the animals of anna's field with the
            // same id.
            foreach (FarmField field in anna.Farm.FarmFields.Values)
                Assert.Equal(field.CurrentAnimalsPresent, fields[field.Id].CurrentAnimalsPresent);
            // P1AllAnimals counts both sheep, and P1PlacedAnimals counts the placed horse.
            Assert.Equal(2, snapshot.P1AllAnimals[AnimalType.Sheep]);
            Assert.Equal(1, snapshot.P1PlacedAnimals[AnimalType.Horse]);
            Assert.Equal("", snapshot.P2FieldInfos);
        }

        [Fact]
        public void Statistics_of_two_players_combine()
        {
            var table = new Table("Kontor");
            Player anna = table.Current, bert = table.Other;
            table.Build(anna, BuildingType.Kontor);
            GameLogicController.PlaceWorker(table.Game, ActionFieldType.Holz3, bert.Id, table.Host);
            // Anna builds Kontor and, after bert's Holz3, takes RinderundSchweinezucht; the totals
            // below show one cow gathered.
            GameLogicController.PlaceWorker(table.Game, ActionFieldType.RinderundSchweinezucht, anna.Id, table.Host);
            Assert.Equal(1, anna.Stats.BuildingBuilt[BuildingType.Kontor]);
            bert.Stats.BreedAnimals(new Dictionary<AnimalType, int> { [AnimalType.Cow] = 2 });
            bert.Stats.AddBuilding(BuildingType.Kontor);
            bert.Stats.WonMatches = 1;
            bert.Stats.HighestELOScore = 1500;
            bert.Stats.CurrentELOScore = 1400;

            // Combine is called on anna's stats with both sets as arguments; the counts are added:
            // wood 3 from bert's Holz3, Kontor 1 + 1, and 2 cows bred.
            var both = (Statistics)anna.Stats.Combine(anna.Stats, bert.Stats);

            Assert.Equal(3, both.RessourceCollected[RessourceType.Wood]);
            Assert.Equal(1, both.AnimalGathered[AnimalType.Cow]);
            Assert.Equal(2, both.AnimalBred[AnimalType.Cow]);
            Assert.Equal(2, both.BuildingBuilt[BuildingType.Kontor]);
            // The maximum wood on hand, the wins and the current ELO come out as bert's values.
            Assert.Equal(3, both.MaxRessourcesOnHand[RessourceType.Wood]);
            Assert.Equal(1, both.WonMatches);
            Assert.Equal(1400, both.CurrentELOScore);
        }
    }
}
