/*
 * Checks SetGameToPreviousState. With no PreviousState it returns false. With a snapshot taken by
 * a JSON round-trip before a move, it restores the fields, the resources, the actions and the
 * player to move, and it clears PreviousState.
 */
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.Model;
using Newtonsoft.Json;
using Xunit;

namespace garvoVo.Logic.ABV.Tests
{
    public class UndoTests
    {
        /// <summary>
        /// TypeNameHandling.Auto writes type names where the declared type differs from the runtime
        /// type, so those members deserialize as their runtime types.
        /// ObjectCreationHandling.Replace replaces collections that constructors have already
        /// filled, where the default would add to them.
        /// </summary>
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        [Fact]
        public void The_state_a_host_kept_before_a_request_restores_fields_ressources_and_the_player_to_move()
        {
            var table = new Table();
            Game game = table.Game;
            System.Guid anna = game.CurrentPlayer;
            Assert.False(GameLogicController.SetGameToPreviousState(game));

            // The round-trip produces a separate deep copy, so the later move does not change the
            // snapshot.
            game.PreviousState = JsonConvert.DeserializeObject<Game>(JsonConvert.SerializeObject(game, Settings), Settings);
            GameLogicController.PlaceWorker(game, ActionFieldType.Holz3, anna, table.Host);
            Assert.Equal(3, game.Players[anna].Farm.RessourcePool.Ressources[RessourceType.Wood]);

            GameLogicController.SetGameToPreviousState(game);

            Assert.Null(game.PreviousState);
            Assert.Equal(anna, game.CurrentPlayer);
            Assert.Equal(GamePhase.Work, game.GamePhase);
            Assert.Equal(0, game.Players[anna].Farm.RessourcePool.Ressources[RessourceType.Wood]);
            Assert.Equal(3, game.Players[anna].ActionsLeft);
            Assert.Equal(3, game.ActionFields[ActionFieldType.Holz3].RessourcePool.Ressources[RessourceType.Wood]);
            Assert.Equal(System.Guid.Empty, game.ActionFields[ActionFieldType.Holz3].OccupiedBy);
            // Holz3 is free and holds 3 wood again, so the same move is legal a second time.
            GameLogicController.PlaceWorker(game, ActionFieldType.Holz3, anna, table.Host);
        }
    }
}
