/*
 * Declares the callbacks a computer player implements, one for each point where it must decide
 * something. Each callback receives the game, the acting player and the message manager. Every
 * method returns void, so no result goes back to the caller through the return value.
 */
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.Model;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.AI
{
    public interface IabvAI
    {
        void DoBreedingPhase(Game game, Player player, IABVMessageManager messageManager);

        void DoPlaceWorker(Game game, Player player, IABVMessageManager messageManager);

        void DoActionDone(Game game, Player player, IABVMessageManager messageManager);

        void DoPlaceBuilding(Game game, Player player, IABVMessageManager messageManager);

        void DoPlaceBorders(Game game, Player player, IABVMessageManager messageManager);

        void DoEarnFarmField(Game game, Player player, IABVMessageManager messageManager);

        void DoPlaceFutterTrog(Game game, Player player, IABVMessageManager messageManager);

        void DoUpgradeStall(Game game, Player player, IABVMessageManager messageManager);

        /// <summary>
        /// The only callback that also takes an amount, which is the quantity to be paid.
        /// </summary>
        void DoPayRessource(Game game, Player player, int amount, IABVMessageManager messageManager);

        void DoChooseSpecialBuilding(Game game, Player player, IABVMessageManager messageManager);

        /// <summary>
        /// Takes the animal types to choose from. The paying variant below has the same shape.
        /// </summary>
        void DoPlayerEarnChosenAnimal(Game game, Player player, List<AnimalType> animalTypes, IABVMessageManager messageManager);

        void DoUpgradeWohnhuette(Game game, Player player, IABVMessageManager messageManager);

        /// <summary>
        /// Same parameters as the earn variant, except that the game parameter is named data here.
        /// </summary>
        void DoPlayerPayChosenAnimal(Game data, Player player, List<AnimalType> animalTypes, IABVMessageManager messageManager);

        void DoOptional(Game game, Player player, IABVMessageManager messageManager);
    }
}
