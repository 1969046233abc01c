/*
 * Checks that requests which break the rules throw with exact messages, in one sequence over a
 * single game. The Throws helper compares the whole message, so changing a message's wording in
 * the logic fails this test. Each step's expected message depends on the state that the earlier
 * steps left.
 */
using System;
using System.Collections.Generic;
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.Model;
using Xunit;

namespace garvoVo.Logic.ABV.Tests
{
    public class ErrorPathTests
    {
        private static void Throws(string message, Action request) => Assert.Equal(message, Assert.Throws<Exception>(request).Message);

        [Fact]
        public void Requests_that_break_the_rules_throw()
        {
            var table = new Table();
            Game game = table.Game;
            Player anna = table.Current, bert = table.Other;

            // Bert is not the current player, so his placement is refused.
            Throws("Wrong player!", () => GameLogicController.PlaceWorker(game, ActionFieldType.Holz3, bert.Id, table.Host));
            // No action is open yet, so a completion has nothing to complete.
            Throws("There is no action to complete", () => GameLogicController.CompleteActionPlaceObjects(game, anna.Id, new List<int>(), table.Host));
            // Two wood let anna take Zaeune, which leaves the game in the Working phase with her
            // action open.
            table.Give(anna, 2, 0, 0);
            GameLogicController.PlaceWorker(game, ActionFieldType.Zaeune, anna.Id, table.Host);

            // While that action is open, a second worker is refused because of the phase, and
            // replies of other kinds are refused as the wrong reply type.
            Throws("Game is not in Work Phase but in Working", () => GameLogicController.PlaceWorker(game, ActionFieldType.Holz3, anna.Id, table.Host));
            Throws("Wrong reply type", () => GameLogicController.CompleteActionChooseBuilding(game, anna.Id, BuildingType.Kontor, table.Host));
            Throws("Wrong reply type", () => GameLogicController.CompleteActionChooseDirection(game, anna.Id, BorderDirection.Left, table.Host));
            Throws("Wrong reply type", () => GameLogicController.CompleteActionOptional(game, anna.Id, true, table.Host));

            // After anna finishes, Zaeune stays occupied against bert, and with bert's starting
            // ressources Stallbau fails its minimum ressource condition.
            GameLogicController.CompleteActionDone(game, anna.Id, table.Host);
            Throws("Actionfield already in use!", () => GameLogicController.PlaceWorker(game, ActionFieldType.Zaeune, bert.Id, table.Host));
            Throws("Precondition: MinRessource Blocked!", () => GameLogicController.PlaceWorker(game, ActionFieldType.Stallbau, bert.Id, table.Host));
        }
    }
}
