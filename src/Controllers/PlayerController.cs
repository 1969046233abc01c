/*
 * Creates players and keeps the animals placed on a player's farm fields in line with the animal
 * counts held in the farm's resource pool. For each animal type, the pool count minus the placed
 * count gives a surplus or a shortfall. GetUnplacedAnimals returns the positive surpluses.
 * RemoveNonexistentAnimals takes placed animals off fields when more are placed than the pool
 * holds. GetPotentialUnplaced only simulates placement to predict which animals would not fit,
 * while PlaceAllPossible really places them through GameLogicController. Each of these reads
 * Farm.RessourcePool.Animals together with Farm.PlacedAnimals, so every type in the pool must also
 * be a key of PlacedAnimals, or the indexer throws.
 */
using System;
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Controllers
{
    /// <summary>
    /// The public Controllerclass for the Player
    /// </summary>
    public static class PlayerController
    {
        #region Public Methods

        /// <summary>
        /// Method to create a player of type player
        /// </summary>
        /// <param name="PlayerName">The playername</param>
        /// <param name="playerID">The id</param>
        /// <param name="game">The game</param>
        /// <param name="workersAmount">Amount of available workers</param>
        public static Player CreatePlayer(string PlayerName, Guid playerID, Game game, int workersAmount)
        {
            // An empty Guid passed by the caller is replaced by a fresh one, so the returned
            // player never carries Guid.Empty as its Id.
            if (playerID == Guid.Empty)
                playerID = Guid.NewGuid();

            Player player = new Player
                                {
                                    ActionsLeft = 0,
                                    Id = playerID,
                                    Name = PlayerName,
                                    Farm = FarmController.CreateFarm(game),
                                    MinAnimalToReproduce = 2,
                                    WorkerPerRound = workersAmount
                                };
            // This runs after the initializer because Farm only exists once
            // FarmController.CreateFarm has returned, and it overwrites whatever border count the
            // new farm started with.
            player.Farm.RessourcePool.Borders = 9;
            return player;
        }

        /// <summary>
        /// Method to get the animals which can not be placed on a FarmField
        /// </summary>
        /// <param name="player">Player</param>
        /// <returns>List of animals</returns>
        public static Dictionary<AnimalType, int> GetUnplacedAnimals(Player player)
        {
            // Only types with a positive surplus get an entry; types that are fully placed or
            // over-placed are left out, so an empty dictionary means nothing is waiting to be
            // placed.
            Dictionary<AnimalType, int> animalsToPlace = new Dictionary<AnimalType, int>();

            List<AnimalType> animals = new List<AnimalType>(player.Farm.RessourcePool.Animals.Keys);
            foreach (AnimalType type in animals)
            {
                int available = player.Farm.RessourcePool.Animals[type];
                int placed = player.Farm.PlacedAnimals[type];

                // Example: the pool holds 5 sheep and 3 are placed, so the result maps Sheep to 2.
                if (available > placed)
                {
                    animalsToPlace[type] = available - placed;
                }
            }

            return animalsToPlace;
        }

        /// <summary>
        /// Method to remove animals which can not be placed on a FarmField
        /// </summary>
        /// <param name="game">Game</param>
        /// <param name="player">Player</param>
        /// <param name="messageManager">IABVMessageManager</param>
        public static void RemoveNonexistentAnimals(Game game, Player player, IABVMessageManager messageManager)
        {
            // Mirrors GetUnplacedAnimals but collects the opposite case, where more animals are
            // placed than the pool holds.
            Dictionary<AnimalType, int> animalsToRemove = new Dictionary<AnimalType, int>();

            List<AnimalType> animals = new List<AnimalType>(player.Farm.RessourcePool.Animals.Keys);
            foreach (AnimalType type in animals)
            {
                int available = player.Farm.RessourcePool.Animals[type];
                int placed = player.Farm.PlacedAnimals[type];

                if (available < placed)
                {
                    animalsToRemove[type] = placed - available;
                }
            }

            foreach (KeyValuePair<AnimalType, int> animal in animalsToRemove)
            {
                int amount = animal.Value;

                // Fields are visited in the dictionary's enumeration order, and placed animals are
                // removed from them until the surplus is covered. Example: the surplus is 3, field
                // A holds 2 and field B holds 4. A is emptied, leaving 1, then B has at least 1,
                // so one animal is removed there and the loop stops.
                foreach (KeyValuePair<int, FarmField> field in player.Farm.FarmFields)
                {
                    if (field.Value.CurrentAnimalsPresent.ContainsKey(animal.Key))
                    {
                        // If this field alone can cover the rest, exactly that many are removed
                        // and no later field is touched.
                        if (field.Value.CurrentAnimalsPresent[animal.Key] >= amount)
                        {
                            GameLogicController.RemoveAnimal(game, player.Id, animal.Key, field.Key, amount, messageManager);
                            break;
                        }

                        if (field.Value.CurrentAnimalsPresent[animal.Key] > 0)
                        {
                            // The remaining amount is reduced by the field's count before the
                            // call, and the same count is then removed, which empties this field
                            // of the type.
                            amount = amount - field.Value.CurrentAnimalsPresent[animal.Key];
                            GameLogicController.RemoveAnimal(game, player.Id, animal.Key, field.Key, field.Value.CurrentAnimalsPresent[animal.Key], messageManager);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Method to get the animals which can not be placed and are new
        /// </summary>
        /// <param name="game">The game</param>
        /// <param name="player">The player</param>
        /// <returns>List of animals</returns>
        public static Dictionary<AnimalType, int> GetPotentialUnplaced(Game game, Player player)
        {
            // Starts from the real surpluses and only decrements this local copy; no animal is
            // placed, and no field is changed.
            Dictionary<AnimalType, int> animalsToPlace = GetUnplacedAnimals(player);
            // Records which type a field has been given during this simulation, so an empty field
            // (or pasture) is handed to one type only.
            Dictionary<int, AnimalType> claimedFields = new Dictionary<int, AnimalType>();

            List<AnimalType> animals = new List<AnimalType>(animalsToPlace.Keys);
            foreach (AnimalType type in animals)
            {
                foreach (KeyValuePair<int, FarmField> field in player.Farm.FarmFields)
                {
                    int capacity = field.Value.UnusedFieldAnimalCapacity(type);

                    // If no space for this type exists yet, an empty field's general capacity is
                    // used, but only when the field is unclaimed or already claimed by this same
                    // type.
                    if (capacity == 0 && (!claimedFields.ContainsKey(field.Key) || claimedFields[field.Key] == type))
                        capacity = field.Value.UnusedFieldAnimalCapacity(AnimalType.Any);

                    if (capacity > 0)
                    {
                        // a field, or all fields of its pasture, hold one animal type only
                        foreach (int fieldid in field.Value.PastureId != -1 ? player.Farm.Pastures[field.Value.PastureId].FarmFields : new List<int> { field.Key })
                            claimedFields[fieldid] = type;

                        // At most the remaining count is taken. Example: 3 pigs remain and the
                        // field offers 5, so 3 are subtracted and the pig entry reaches zero.
                        if (animalsToPlace[type] < capacity)
                            capacity = animalsToPlace[type];

                        animalsToPlace[type] -= capacity;
                    }

                    // Types that fit completely are removed, so the returned dictionary lists only
                    // the animals that would stay unplaced.
                    if (animalsToPlace[type] == 0)
                    {
                        animalsToPlace.Remove(type);
                        break;
                    }
                }
            }

            return animalsToPlace;
        }

        /// <summary>
        /// Method to automatically place animals if possible
        /// </summary>
        /// <param name="game">The game</param>
        /// <param name="player">The player</param>
        /// <param name="messageManager">The IABVMessageManager</param>
        public static void PlaceAllPossible(Game game, Player player, IABVMessageManager messageManager)
        {
            // An ended game is left alone; in that case PlacingAnimals is not touched either.
            if (game.MetaGameInfos.GameEnded)
                return;

            // Raised for the duration of the placement calls below and lowered again at the end of
            // the method.
            game.PlacingAnimals = true;

            Dictionary<AnimalType, int> animalsToPlace = GetUnplacedAnimals(player);

            List<AnimalType> animalTypesToPlace = new List<AnimalType>();

            // The processing order is fixed as horse, cow, pig, sheep, and only types with a
            // positive surplus are included.
            if (animalsToPlace.ContainsKey(AnimalType.Horse))
                animalTypesToPlace.Add(AnimalType.Horse);
            if (animalsToPlace.ContainsKey(AnimalType.Cow))
                animalTypesToPlace.Add(AnimalType.Cow);
            if (animalsToPlace.ContainsKey(AnimalType.Pig))
                animalTypesToPlace.Add(AnimalType.Pig);
            if (animalsToPlace.ContainsKey(AnimalType.Sheep))
                animalTypesToPlace.Add(AnimalType.Sheep);

            // With exactly two types, they are swapped when the second has more waiting, or holds
            // exactly one placed animal while the first does not, or has some placed while the
            // first has none. Example: 1 cow and 3 sheep waiting means sheep are placed first.
            if (animalTypesToPlace.Count == 2)
            {
                //So lange andere Tiere als Schafe uebrig sind (also nach Dazukaufen):
                if ((animalsToPlace[animalTypesToPlace[1]] > animalsToPlace[animalTypesToPlace[0]]) || (((player.Farm.PlacedAnimals[animalTypesToPlace[1]] == 1) && (player.Farm.PlacedAnimals[animalTypesToPlace[0]] != 1)) || ((player.Farm.PlacedAnimals[animalTypesToPlace[1]] > 0) && (player.Farm.PlacedAnimals[animalTypesToPlace[0]] == 0))))
                {
                    AnimalType type = animalTypesToPlace[1];
                    animalTypesToPlace[1] = animalTypesToPlace[0];
                    animalTypesToPlace[0] = type;
                }
            }

            //Plaziere die übrigen Tiere
            List<int> optimalStalls = new List<int>();
            List<int> emptyFields = new List<int>();
            int biggestEmptyField = -1;
            int biggestEmptyFieldCapacity = 0;

            // Fields are scanned again for each type, so the capacities it reads are read anew
            // after the placements made for earlier types.
            foreach (AnimalType animal in animalTypesToPlace)
            {
                optimalStalls.Clear();
                emptyFields.Clear();
                biggestEmptyField = -1;
                biggestEmptyFieldCapacity = 0;

                #region Durchsuchen der Felder
                // Fields that already offer space for this exact type go to optimalStalls; the
                // others count as empty fields only if they report general capacity.
                foreach (KeyValuePair<int, FarmField> field in player.Farm.FarmFields)
                {
                    int capacity = field.Value.UnusedFieldAnimalCapacity(animal);

                    if (capacity > 0)
                    {
                        optimalStalls.Add(field.Key);
                    }
                    else
                    {
                        capacity = field.Value.UnusedFieldAnimalCapacity(AnimalType.Any);

                        if (capacity > 0)
                        {
                            // The strict comparison keeps the first field met among fields of
                            // equal capacity.
                            if (capacity > biggestEmptyFieldCapacity)
                            {
                                biggestEmptyFieldCapacity = capacity;
                                biggestEmptyField = field.Key;
                            }
                            emptyFields.Add(field.Key);
                        }
                    }
                }
                #endregion

                #region Platzieren auf nur-passende-Tiere-Feldern
                foreach (int fieldID in optimalStalls)
                {
                    int capacity = player.Farm.FarmFields[fieldID].UnusedFieldAnimalCapacity(animal);

                    if (animalsToPlace[animal] < capacity)
                        capacity = animalsToPlace[animal];

                    // The call is made only if placing would not push the placed count above the
                    // pool count for this type.
                    if (capacity > 0)
                        if (player.Farm.RessourcePool.Animals[animal] - capacity >= player.Farm.PlacedAnimals[animal])
                            GameLogicController.PlaceAnimal(game, player.Id, animal, fieldID, capacity, messageManager, true);

                    // The remaining count is reduced even when the guard above skipped the call.
                    animalsToPlace[animal] -= capacity;

                    if (animalsToPlace[animal] == 0)
                        break;
                }
                #endregion

                // Leftover animals go first to the single largest empty field, then to the other
                // empty fields.
                if (animalsToPlace[animal] != 0)
                {
                    #region Platzieren auf Feldern, die schon angebrochen sind
                    if (biggestEmptyField != -1)
                    {
                        int capacity = player.Farm.FarmFields[biggestEmptyField].UnusedFieldAnimalCapacity(AnimalType.Any);

                        if (animalsToPlace[animal] < capacity)
                            capacity = animalsToPlace[animal];

                        if (capacity > 0)
                            if (player.Farm.RessourcePool.Animals[animal] - capacity >= player.Farm.PlacedAnimals[animal])
                                GameLogicController.PlaceAnimal(game, player.Id, animal, biggestEmptyField, capacity, messageManager, true);

                        animalsToPlace[animal] -= capacity;
                        // Removing the largest field stops the following loop from filling it a
                        // second time.
                        emptyFields.Remove(biggestEmptyField);

                        // Moves on to the next animal type once this one is fully placed.
                        if (animalsToPlace[animal] == 0)
                            continue;
                    }
                    #endregion

                    #region Platzieren auf leeren Feldern
                    foreach (int fieldID in emptyFields)
                    {
                        int capacity = player.Farm.FarmFields[fieldID].UnusedFieldAnimalCapacity(AnimalType.Any);

                        if (animalsToPlace[animal] < capacity)
                            capacity = animalsToPlace[animal];

                        if (capacity > 0)
                            if (player.Farm.RessourcePool.Animals[animal] - capacity >= player.Farm.PlacedAnimals[animal])
                                GameLogicController.PlaceAnimal(game, player.Id, animal, fieldID, capacity, messageManager, true);

                            // Despite its indentation, this line belongs to the loop rather than
                            // to the if above, so it runs for every field; subtracting a capacity
                            // of zero changes nothing.
                            animalsToPlace[animal] -= capacity;

                        if (animalsToPlace[animal] == 0)
                            break;
                    }
                    #endregion
                }
            }

            // Cleared only when the method finishes normally, after every selected type has been
            // handled.
            game.PlacingAnimals = false;
        }

        #endregion
    }
}
