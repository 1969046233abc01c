/*
 * Extends the base message manager with this game's messages. By name they fall into three groups:
 * Display methods announce an outcome, Interaction methods ask a player to decide, and Request
 * methods send a player's command or answer. Players are identified by Guid. Board objects are
 * identified by int ids or by ActionFieldType.
 */
using garvoVo.BaseLogic.BaseController;
using garvoVo.Logic.ABV.Model;
using garvoVo.Logic.ABV.Model.Actions;
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.Controllers
{
    public interface IABVMessageManager : IMessageManagerBase
    {
        void DisplayGainStartPlayer(Guid newStartPlayer);

        /// <summary>
        /// Moves ressources from an action field to a player. The whole pool is passed, rather than
        /// a dictionary of amounts.
        /// </summary>
        void DisplayTransferRessourcePool(RessourcePool transferedRessources, ActionFieldType fromField, Guid toPlayer);

        /// <summary>
        /// The reverse direction of the transfer above, from a player to a field, with amounts
        /// keyed by ressource type.
        /// </summary>
        void DisplayPayRessource(Dictionary<RessourceType, int> payDictionary, Guid fromPlayer, ActionFieldType toField);

        void DisplayPayAnimal(Dictionary<AnimalType, int> payDictionary, Guid fromPlayer, ActionFieldType toField);

        /// <summary>
        /// Passes the number of borders to place, their costs and the number of free borders
        /// together in one call.
        /// </summary>
        void InteractionPlaceBorder(int borderstoplace, Dictionary<RessourceType, int> payDictionary, Guid playerId, int freeborders);

        void DisplayActionFieldEarnRessource(RessourceType ressourceType, int amount, ActionFieldType targetActionFieldType);

        void DisplayPlayerEarnRessource(Dictionary<RessourceType, int> ressources, Guid playerId);

        void DisplayActionFieldEarnBorder(int amount, ActionFieldType actionFieldType);

        void InteractionEarnFarmFields(Guid playerId);

        /// <summary>
        /// Same shape as the border interaction: the count to place, the costs and the free amount.
        /// </summary>
        void InteractionPlaceFutterTrog(int futtertrogtoplace, Dictionary<RessourceType, int> payDictionary, Guid playerId, int freeAmount);

        void DisplayActionFieldEarnAnimal(AnimalType animalType, int amount, ActionFieldType targetActionFieldType);

        /// <summary>
        /// Also passes the building type and an amount of buildings, alongside the cost dictionary.
        /// </summary>
        void InteractionUpgradeStall(BuildingType buildingType, Dictionary<RessourceType, int> payDictionary, Guid playerId, int buildingamount);

        void InteractionChooseSpecialBuilding(List<BuildingType> availableBuildings, Guid playerId);

        void InteractionPlaceBuilding(BuildingType buildingType, Guid playerId);

        void DisplayActionDone(Guid playerId);

        /// <summary>
        /// The list holds the ids of the borders that were selected.
        /// </summary>
        void DisplayPlaceBorders(Guid playerId, List<int> selectedBorders);

        /// <summary>
        /// Carries the chosen direction and the id of the new top field that results from it.
        /// </summary>
        void DisplayPlayerEarnFarmFieldsAction(Guid playerId, BorderDirection selectedDirection, int newTopFieldId);

        void DisplayPlaceFutterTrogs(Guid playerId, List<int> selectedFarmFields);

        void DisplayUpgradeStalls(BuildingType buildingType, Guid playerId, List<int> selectedFarmFields);

        /// <summary>
        /// Passes the amount to pay and the action field that is active while paying.
        /// </summary>
        void InteractionPayWoodStone(int amount, Guid playerId, ActionFieldType activeActionField);

        void DisplayPlaceBuilding(BuildingType buildingType, Guid playerId, int selectedFarmField);

        void DisplayChooseSpecialBuilding(BuildingType selectedbuilding, Guid playerId);

        void InteractionPlayerChoseAnimal(List<AnimalType> animalTypes, Guid playerId);

        void DisplayPlayerEarnAnimal(AnimalType chosenAnimal, Guid playerId, int amount);

        void DisplayFillPhase(int RoundIndex);

        /// <summary>
        /// The actualchange flag is passed through as given, together with the current player.
        /// </summary>
        void DisplayWorkPhase(Guid currentPlayer, bool actualchange);

        void DisplayReturnPhase();

        /// <summary>
        /// The showplayercontrols flag travels with the newly bred animals.
        /// </summary>
        void DisplayBreeding(Dictionary<AnimalType, int> newAnimals, Guid playerId, bool showplayercontrols);

        void DisplayPlayerControls(Guid playerId);

        void DisplayLostAnimals(Dictionary<AnimalType, int> lostAnimals, Guid playerId);

        void DisplayTurnEnded();

        void InteractionUpgradeWohnhuette(BuildingType buildingType, Guid playerId);

        void DisplayUpgradeWohnhuette(BuildingType buildingType, Guid playerId, int selectedFarmField);

        /// <summary>
        /// Receives both players' score details and totals, the winner's id, and two flags:
        /// regularwin and surrender.
        /// </summary>
        void DisplayEndGame(ABVScoreDetail player1ScoreDetail, ABVScoreDetail player2ScoreDetail, float totalPlayer1Score, float totalPlayer2Score, Guid winnerid, bool regularwin, bool surrender);

        /// <summary>
        /// The autoplaced flag separates automatic placement from placement the player chose.
        /// </summary>
        void DisplayAnimalPlaced(Guid playerid, AnimalType animalType, int targetField, int amount, bool autoplaced);

        void DisplayAnimalRemoved(Guid playerId, AnimalType animalType, int targetField, int amount);

        void DisplayEndTurnReady(Guid playerid);

        void RequestPlaceWorker(Guid playerid, ActionFieldType targetField);

        void RequestEndAction(Guid playerId);

        void RequestEndTurn(Guid playerId);

        /// <summary>
        /// Takes the arguments in the order type, amount, target field. RequestRemoveAnimal below
        /// takes target field before amount.
        /// </summary>
        void RequestPlaceAnimal(Guid playerId, AnimalType animaltype, int amount, int targetFarmField);

        void RequestRemoveAnimal(Guid playerId, AnimalType animalType, int targetField, int amount);

        /// <summary>
        /// Answers a pending action with a list of chosen object ids.
        /// </summary>
        void RequestCompleteActionPlaceObject(Guid playerId, List<int> targetObjectIds);

        void RequestCompleteActionDone(Guid playerId);

        /// <summary>
        /// The RequestCompleteAction variants below each answer a pending action with one typed
        /// choice.
        /// </summary>
        void RequestCompleteActionDirection(Guid playerId, BorderDirection targetDirection);

        void RequestCompleteActionChooseRessource(Guid playerId, RessourceType targetRessourceType);

        void RequestCompleteActionChooseBuilding(Guid playerId, BuildingType targetBuildingType);

        void RequestCompleteActionChooseAnimal(Guid playerId, AnimalType targetAnimalType);

        void RequestCompleteActionOptional(Guid playerId, bool answer);

        void DisplaySetMinAnimalToReproduce(Guid playerId, int value);

        /// <summary>
        /// The outer key is an int field id. The inner dictionary maps animal type to an int.
        /// </summary>
        void DisplayAddAnimalCapacitiesToFreeNeighboursAction(Guid playerId, Dictionary<int, Dictionary<AnimalType, int>> changedfieldsdict);

        void DisplayAddActionTimeActionToPlayer(Guid playerId, IAction newAction);

        void InteractionPlayerPayChosenAnimal(List<AnimalType> animaltypes, Guid playerId);

        void InteractionPlayerEarnChosenRessource(Guid playerId);

        void DisplayPlayerEarnAnimals(Dictionary<AnimalType, int> earnedAnimals, Guid id);

        /// <summary>
        /// The question is identified by the string locaCode.
        /// </summary>
        void InteractionOptional(string locaCode, Guid playerId);

        void InteractionMoveStallOrThrough(Guid playerId);

        /// <summary>
        /// Carries the from and to ids plus a bool answer.
        /// </summary>
        void DisplayMoveStallOrThrough(Guid playerId, int fromId, int toId, bool answer);

        /// <summary>
        /// The action type is passed as a string, unlike the enum-typed requests.
        /// </summary>
        void RequestAdditionalAction(Guid playerid, string actionType);

        /// <summary>
        /// The istrough flag tells whether the move is of a trough or of a stall.
        /// </summary>
        void RequestCompleteMoveStallTrough(Guid playerId, int fromid, int toid, bool istrough);
    }
}
