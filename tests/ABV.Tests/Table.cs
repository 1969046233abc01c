/*
 * Provides the test harness. Table creates and starts a two-player game through the same
 * GameLogicController that a host uses. It passes in an IABVMessageManager proxy whose calls are
 * recorded, not sent. Helpers set up resources, animals and buildings and then play moves through
 * the controller's static methods. Tests can therefore assert on both the Game model and the
 * messages the logic produced, in the order it produced them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using garvoVo.BaseLogic.BaseController;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;
using garvoVo.BaseLogic.Social;
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.Model;
using garvoVo.Logic.ABV.Model.Actions;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.Tests
{
    /// <summary>
    /// Records every call the game logic makes on its message manager.
    /// </summary>
    public class Recorder : DispatchProxy
    {
        /// <summary>
        /// Each entry holds the interface method's name and its arguments, in call order. Tests
        /// read them with Last, Single or Saw.
        /// </summary>
        public readonly List<(string Name, object[] Args)> Calls = new List<(string Name, object[] Args)>();

        /// <summary>
        /// Every call on the proxied interface arrives here. Null is returned as the result of
        /// every call.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            Calls.Add((targetMethod.Name, args));
            return null;
        }

        public bool Saw(string name) => Calls.Exists(call => call.Name == name);
    }

    /// <summary>
    /// A game created and started as a host does it, with a recording message manager.
    /// </summary>
    public class Table
    {
        /// <summary>
        /// One controller instance is shared by all tables. It only creates and starts games, and
        /// the moves use the static methods.
        /// </summary>
        public static readonly IGameLogicController<Game, Player, Statistics> Logic = new GameLogicController();
        public readonly Game Game;
        /// <summary>
        /// DispatchProxy.Create builds an object that implements IABVMessageManager and is a
        /// Recorder, so all its calls reach Recorder.Invoke.
        /// </summary>
        public readonly IABVMessageManager Host = DispatchProxy.Create<IABVMessageManager, Recorder>();

        public Table(params string[] specialBuildings)
        {
            // Tests depend on these numbers. For example, 10 troughs gives 8 left after two are
            // placed, 5 expansions gives 4 left after Erweitern, and 5 stalls gives 4 left after
            // Stallbau.
            Game = Logic.CreateNewGame(new CustomGameDescription
            {
                GameType = GameType.ABV,
                GameId = Guid.NewGuid(),
                TurnTimeInMinutes = 5,
                SortedPlayerNamePairs = new List<PlayerIdNamePic>
                {
                    new PlayerIdNamePic { Id = Guid.NewGuid(), Name = "Anna", ImageUrl = "anna.png" },
                    new PlayerIdNamePic { Id = Guid.NewGuid(), Name = "Bert", ImageUrl = "bert.png" }
                },
                AdditionalGameData = new ABVAdditionalGameData
                {
                    RoundAmount = 8, WorkersAmount = 3, FarmFieldExpansions = 5, StallStallungen = 5, FutterTrogCount = 10,
                    SelectedBuildings = specialBuildings.ToList()
                }
            });
            // StartGame already gets the recording Host, so the messages sent at game start are in
            // Calls too.
            Logic.StartGame(Game, Host);
        }

        /// <summary>
        /// The Host proxy object is a Recorder, so this cast exposes its recorded calls.
        /// </summary>
        public Recorder Calls => (Recorder)(object)Host;
        public Player Current => Game.Players[Game.CurrentPlayer];
        public Player Other => Game.Players.Values.First(player => player.Id != Game.CurrentPlayer);
        public ActiveRoundDescription Round(Player player) => Game.PlayerRoundDescriptions[player.Id];

        /// <summary>
        /// The three counts are overwritten, not added to. The live pool dictionary is returned so
        /// callers such as Build can change it further.
        /// </summary>
        public Dictionary<RessourceType, int> Give(Player player, int wood, int stone, int reed)
        {
            Dictionary<RessourceType, int> pool = player.Farm.RessourcePool.Ressources;
            pool[RessourceType.Wood] = wood;
            pool[RessourceType.Stone] = stone;
            pool[RessourceType.Reed] = reed;
            return pool;
        }

        /// <summary>
        /// Picks the first field with no building and no trough, optionally limited to one row.
        /// First throws when no field matches.
        /// </summary>
        public FarmField EmptyField(Player player, RowType? row = null) =>
            player.Farm.FarmFields.Values.First(field => field.Building == BuildingType.None && !field.FutterTrog && (row == null || field.RowType == row));

        /// <summary>Gives animals and places them as a player would, each on a field that a trough makes able to hold it.</summary>
        public void GiveAnimals(Player player, AnimalType animal, int amount)
        {
            player.Farm.RessourcePool.Animals[animal] += amount;
            for (int i = 0; i < amount; i++)
            {
                // If fewer than two free troughless fields are left, a row is added on the left.
                // This way a free field still remains after this animal takes one, for later
                // EmptyField calls such as Build's.
                if (player.Farm.FarmFields.Values.Count(field => field.Building == BuildingType.None && !field.FutterTrog) < 2)
                    FarmController.AddFarmFieldRow(player.Farm, BorderDirection.Left, Game);
                FarmField field = EmptyField(player);
                field.FutterTrog = true;
                FarmController.RecalculateAnimalCapacity(player.Farm, Game);
                GameLogicController.PlaceAnimal(Game, player.Id, animal, field.Id, 1, Host);
            }
        }

        public Dictionary<RessourceType, int> Cost(BuildingType type)
        {
            // An UpgradeStallAction keeps its own PayDictionary. Any other build action is cast to
            // PayRessourceAction, and that cast throws if the action is neither type.
            IAction build = Game.AllBuildings[type].BuildAction;
            return build is UpgradeStallAction upgrade ? upgrade.PayDictionary : ((PayRessourceAction)build).PayDictionary;
        }

        /// <summary>Gives the player what the building costs, then builds it through Sondergebaeude1 as a player would.</summary>
        public void Build(Player player, BuildingType type)
        {
            IAction build = Game.AllBuildings[type].BuildAction;
            // The pool is first set to zero, and then each price is written into it, with
            // WoodOrStone written as wood. A price of {WoodOrStone: 1, Reed: 1} leaves 1 wood and
            // 1 reed.
            Dictionary<RessourceType, int> pool = Give(player, 0, 0, 0);
            foreach (KeyValuePair<RessourceType, int> price in Cost(type))
                pool[price.Key == RessourceType.WoodOrStone ? RessourceType.Wood : price.Key] = price.Value;
            // Each animal precondition is met with exactly the required animals, placed on trough
            // fields. Each unused-field precondition adds one extra left row.
            foreach (MinAnimalAmountPrecondition animals in build.Preconditions.OfType<MinAnimalAmountPrecondition>())
                foreach (KeyValuePair<AnimalType, int> animal in animals.Animals)
                    GiveAnimals(player, animal.Key, animal.Value);
            foreach (UnusedFarmfieldPrecondition unused in build.Preconditions.OfType<UnusedFarmfieldPrecondition>())
                FarmController.AddFarmFieldRow(player.Farm, BorderDirection.Left, Game);
            // The middle-row field is picked before any change. For stall-upgrading buildings it
            // becomes a Stall with StallBuilt set to 1, so there is something to upgrade.
            FarmField stall = EmptyField(player, RowType.Middle);
            if (build is UpgradeStallAction)
            {
                stall.Building = BuildingType.Stall;
                player.Farm.StallBuilt = 1;
            }

            // A placement step follows only for stall upgrades, which go on the prepared stall, or
            // when the round description asks for a PlaceBuildingAction, which goes on the first
            // empty bottom field. Any other building is finished once it is chosen.
            GameLogicController.PlaceWorker(Game, ActionFieldType.Sondergebaeude1, player.Id, Host);
            GameLogicController.CompleteActionChooseBuilding(Game, player.Id, type, Host);
            if (build is UpgradeStallAction)
                GameLogicController.CompleteActionPlaceObjects(Game, player.Id, new List<int> { stall.Id }, Host);
            else if (Round(player).ActionToComplete is PlaceBuildingAction)
                GameLogicController.CompleteActionPlaceObjects(Game, player.Id, new List<int> { EmptyField(player, RowType.Bottom).Id }, Host);
        }

        /// <summary>Both players put their remaining workers on the free gathering fields until the work phase is over.</summary>
        public void FinishWorkPhase()
        {
            // Each pass puts the current player's worker on the first unoccupied field in this
            // list. The loop stops when the phase leaves Work, as with Breed1 or BeforeFill2, or
            // when the round number changes. With 3 workers each, two players need the six fields
            // listed, and First throws if none are free.
            var fields = new[] { ActionFieldType.Holz3, ActionFieldType.Stein1, ActionFieldType.Stein2, ActionFieldType.Baustoffe, ActionFieldType.StartspielerHolz, ActionFieldType.Dorfteich };
            int round = Game.CurrentRound;
            while (Game.GamePhase == GamePhase.Work && Game.CurrentRound == round)
                GameLogicController.PlaceWorker(Game, fields.First(field => Game.ActionFields[field].OccupiedBy == Guid.Empty), Game.CurrentPlayer, Host);
        }
    }
}
