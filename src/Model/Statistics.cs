/*
 * Keeps a player's statistics: animals gathered, bred and the most kept on the farm at once,
 * resources collected and the most held at once, buildings built, match counts, ELO and average
 * scores. The Add, Breed and Check methods update one game's record, and Combine merges an
 * accumulated record with a newer one into a fresh Statistics. The constructor fills the animal
 * and resource dictionaries with zero for each type, and the += and maximum updates depend on
 * those keys being present.
 */
using garvoVo.BaseLogic.BaseModel;
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.Model
{
    [Serializable]
    public class Statistics : IGameStatistics
    {
        public Dictionary<AnimalType, int> MaxAnimalOnFarm { get; set; }
        public Dictionary<AnimalType, int> AnimalGathered { get; set; }
        public Dictionary<AnimalType, int> AnimalBred { get; set; }

        public Dictionary<RessourceType, int> RessourceCollected { get; set; }
        public Dictionary<RessourceType, int> MaxRessourcesOnHand { get; set; }

        public Dictionary<BuildingType, int> BuildingBuilt { get; set; }

        public int PlayedMatches { get; set; }
        public int WonMatches { get; set; }
        public int LostMatches { get; set; }

        public int PlayedFriendlyMatches { get; set; }
        public int WonFriendlyMatches { get; set; }
        public int LostFriendlyMatches { get; set; }

        public int HighestELOScore { get; set; }
        public int CurrentELOScore { get; set; }

        public int AverageRankedScore { get; set; }
        public int CalclulatedRankedMatches { get; set; }

        public int AverageFriendlyScore { get; set; }
        public int CalclulatedFriendlyMatches { get; set; }

        public Statistics()
        {
            // The animal dictionaries are set to zero for the four animal types and the resource
            // dictionaries for the three resource types. The updates below index these keys
            // directly, so a key outside that set throws KeyNotFoundException.
            MaxAnimalOnFarm = new Dictionary<AnimalType, int>()
            {
                { AnimalType.Sheep, 0 },
                { AnimalType.Cow, 0 },
                { AnimalType.Pig, 0 },
                { AnimalType.Horse, 0 }
            };


            AnimalGathered = new Dictionary<AnimalType, int>()
            {
                { AnimalType.Sheep, 0 },
                { AnimalType.Cow, 0 },
                { AnimalType.Pig, 0 },
                { AnimalType.Horse, 0 }
            };

            AnimalBred = new Dictionary<AnimalType, int>()
            {
                { AnimalType.Sheep, 0 },
                { AnimalType.Cow, 0 },
                { AnimalType.Pig, 0 },
                { AnimalType.Horse, 0 }
            };

            RessourceCollected = new Dictionary<RessourceType, int>()
            {
                { RessourceType.Wood, 0 },
                { RessourceType.Stone, 0 },
                { RessourceType.Reed, 0 }
            };

            MaxRessourcesOnHand = new Dictionary<RessourceType, int>()
            {
                { RessourceType.Wood, 0 },
                { RessourceType.Stone, 0 },
                { RessourceType.Reed, 0 }
            };

            AverageFriendlyScore = 0;
            AverageRankedScore = 0;

            // BuildingBuilt starts empty because AddBuilding and Combine add a key at zero the
            // first time a building type appears.
            BuildingBuilt = new Dictionary<BuildingType, int>();
        }

        /// <summary>
        /// Adds each incoming amount to the running total: collected Wood 3 plus an incoming Wood 2
        /// gives 5.
        /// </summary>
        public void AddRessources(Dictionary<RessourceType, int> ressources)
        {
            foreach (KeyValuePair<RessourceType, int> ressource in ressources)
            {
                RessourceCollected[ressource.Key] += ressource.Value;
            }
        }

        public void AddAnimals(Dictionary<AnimalType, int> animals)
        {
            foreach (KeyValuePair<AnimalType, int> animal in animals)
            {
                AnimalGathered[animal.Key] += animal.Value;
            }
        }

        /// <summary>
        /// Keeps the highest count seen per animal type. With a stored Sheep maximum of 3, a placed
        /// count of 5 raises it to 5, and a later count of 2 leaves it at 5.
        /// </summary>
        public void CheckPlacedAnimals(Dictionary<AnimalType, int> placedAnimals)
        {
            foreach (KeyValuePair<AnimalType, int> animal in placedAnimals)
            {
                if (animal.Value > MaxAnimalOnFarm[animal.Key])
                    MaxAnimalOnFarm[animal.Key] = animal.Value;
            }
        }

        /// <summary>
        /// Keeps the highest count seen for each resource held in the pool. The pool's animals and
        /// border count are not looked at.
        /// </summary>
        public void CheckOnHandRessources(RessourcePool currentPool)
        {
            foreach (KeyValuePair<RessourceType, int> ressource in currentPool.Ressources)
            {
                if (ressource.Value > MaxRessourcesOnHand[ressource.Key])
                    MaxRessourcesOnHand[ressource.Key] = ressource.Value;
            }
        }

        public void BreedAnimals(Dictionary<AnimalType, int> breedanimals)
        {
            foreach (KeyValuePair<AnimalType, int> animal in breedanimals)
            {
                AnimalBred[animal.Key] += animal.Value;
            }
        }

        /// <summary>
        /// The first build of a type creates its entry at zero, so after the first call the count
        /// is 1.
        /// </summary>
        public void AddBuilding(BuildingType buildingType)
        {
            if (!BuildingBuilt.ContainsKey(buildingType))
                BuildingBuilt[buildingType] = 0;

            BuildingBuilt[buildingType] += 1;
        }

        /// <summary>
        /// Builds a new Statistics from two inputs without changing either. It treats first as the
        /// accumulated record and second as the latest game, so the order of the arguments matters
        /// for ELO and the averages. Both arguments must be Statistics instances, or the casts
        /// throw InvalidCastException.
        /// </summary>
        public IGameStatistics Combine(IGameStatistics f, IGameStatistics s)
        {
            Statistics first = (Statistics)f;
            Statistics second = (Statistics)s;

            Statistics result = new Statistics();
            // Match counts are plain sums of the two records.
            result.PlayedMatches = first.PlayedMatches + second.PlayedMatches;
            result.WonMatches = first.WonMatches + second.WonMatches;
            result.LostMatches = first.LostMatches + second.LostMatches;

            result.PlayedFriendlyMatches = first.PlayedFriendlyMatches + second.PlayedFriendlyMatches;
            result.WonFriendlyMatches = first.WonFriendlyMatches + second.WonFriendlyMatches;
            result.LostFriendlyMatches = first.LostFriendlyMatches + second.LostFriendlyMatches;

            // These loops walk second's keys and read first by the same key, so first must hold
            // every key that second holds; the constructor's zero entries make this true.
            foreach (KeyValuePair<AnimalType, int> animaltype in second.AnimalGathered)
            {
                result.AnimalGathered[animaltype.Key] = first.AnimalGathered[animaltype.Key] + animaltype.Value;
            }

            foreach (KeyValuePair<RessourceType, int> ressourcetype in second.RessourceCollected)
            {
                result.RessourceCollected[ressourcetype.Key] = first.RessourceCollected[ressourcetype.Key] + ressourcetype.Value;
            }

            foreach (KeyValuePair<AnimalType, int> animaltype in second.AnimalBred)
            {
                result.AnimalBred[animaltype.Key] = first.AnimalBred[animaltype.Key] + animaltype.Value;
            }

            // Maximums take the larger of the two values instead of summing them.
            foreach (KeyValuePair<RessourceType, int> ressourcetype in second.MaxRessourcesOnHand)
            {
                result.MaxRessourcesOnHand[ressourcetype.Key] = first.MaxRessourcesOnHand[ressourcetype.Key];
                if (result.MaxRessourcesOnHand[ressourcetype.Key] < ressourcetype.Value)
                    result.MaxRessourcesOnHand[ressourcetype.Key] = ressourcetype.Value;
            }

            foreach (KeyValuePair<AnimalType, int> animaltype in second.MaxAnimalOnFarm)
            {
                result.MaxAnimalOnFarm[animaltype.Key] = first.MaxAnimalOnFarm[animaltype.Key];
                if (result.MaxAnimalOnFarm[animaltype.Key] < animaltype.Value)
                    result.MaxAnimalOnFarm[animaltype.Key] = animaltype.Value;
            }

            // Building built
            foreach (KeyValuePair<BuildingType, int> building in first.BuildingBuilt)
            {
                // Building counts form a union of both dictionaries: if first has type A at 1 and
                // second has A at 2 and B at 1, the result is A at 3 and B at 1.
                if (!result.BuildingBuilt.ContainsKey(building.Key))
                    result.BuildingBuilt[building.Key] = 0;

                result.BuildingBuilt[building.Key] += building.Value;
            }

            foreach (KeyValuePair<BuildingType, int> building in second.BuildingBuilt)
            {
                if (!result.BuildingBuilt.ContainsKey(building.Key))
                    result.BuildingBuilt[building.Key] = 0;

                result.BuildingBuilt[building.Key] += building.Value;
            }

            // HighestELOScore keeps the larger of the two values, while CurrentELOScore always
            // comes from second.
            result.HighestELOScore = first.HighestELOScore > second.HighestELOScore ? first.HighestELOScore : second.HighestELOScore;
            result.CurrentELOScore = second.CurrentELOScore;

            // A positive average in second counts as one more game added to a running mean. First
            // with 4 matches averaging 50 and second at 70 give (4*50+70)/5 = 54 over 5 matches.
            // Integer division truncates, and an average of zero or less in second leaves first's
            // mean and count unchanged.
            if(second.AverageRankedScore> 0)
            {
                result.AverageRankedScore = (first.CalclulatedRankedMatches * first.AverageRankedScore + second.AverageRankedScore) / (first.CalclulatedRankedMatches + 1);
                result.CalclulatedRankedMatches = first.CalclulatedRankedMatches + 1;
            }
            else
            {
                result.AverageRankedScore = first.AverageRankedScore;
                result.CalclulatedRankedMatches = first.CalclulatedRankedMatches;
            }

            // Friendly scores follow the same running-mean and count rule as ranked scores.
            if (second.AverageFriendlyScore > 0)
            {
                result.AverageFriendlyScore = (first.CalclulatedFriendlyMatches * first.AverageFriendlyScore + second.AverageFriendlyScore) / (first.CalclulatedFriendlyMatches + 1);
                result.CalclulatedFriendlyMatches = first.CalclulatedFriendlyMatches + 1;
            }
            else
            {
                result.AverageFriendlyScore = first.AverageFriendlyScore;
                result.CalclulatedFriendlyMatches = first.CalclulatedFriendlyMatches;
            }

            return result;

        }
    }
}
