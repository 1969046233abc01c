/*
 * Implements IABVMessageManager and IMessageManagerBase with bodies that are all empty, so any
 * code holding this object as its message manager can call a display, interaction or request
 * member and get control back at once with no effect. The class has no fields, so there is no
 * shared state and no required order of calls. Every argument is ignored, including null
 * dictionaries, lists or an IAction, and none of these bodies can throw. Using it in place of a
 * working manager means each notification or request routed through it is dropped.
 */
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseController;

using garvoVo.Logic.ABV.Model;
using garvoVo.Logic.ABV.Model.Actions;

namespace garvoVo.Logic.ABV.Controllers
{
    /// <summary>
    /// ABV dummy message manager.
    /// Dummy methods without any function
    /// No dispatching in dummies necessary because no signals send
    /// </summary>
    public class ABVDummyMessageManager : IABVMessageManager, IMessageManagerBase
    {


        /// <summary>
        /// Display members receive state changes as Guid player ids, ActionFieldType targets, int
        /// field ids and dictionaries of counts keyed by RessourceType or AnimalType; none of these
        /// is read, stored or forwarded.
        /// </summary>
        public void DisplayGainStartPlayer(Guid newStartPlayer)
        {
        }

        public void DisplayTransferRessourcePool(RessourcePool transferedRessources, ActionFieldType fromField, Guid toPlayer)
        {
        }

        public void DisplayPayRessource(Dictionary<RessourceType, int> payDictionary, Guid fromPlayer, ActionFieldType toField)
        {
        }

        public void DisplayPayAnimal(Dictionary<AnimalType, int> payDictionary, Guid fromPlayer, ActionFieldType toField)
        {
        }

        /// <summary>
        /// Interaction members send no prompt anywhere, so no player answer can come back through
        /// this class in response to these calls.
        /// </summary>
        public void InteractionPlaceBorder(int borderstoplace, Dictionary<RessourceType, int> payDictionary, Guid playerId, int freeborders)
        {
        }

        public void DisplayActionFieldEarnRessource(RessourceType ressourceType, int amount, ActionFieldType targetActionFieldType)
        {
        }

        public void DisplayPlayerEarnRessource(Dictionary<RessourceType, int> ressources, Guid playerId)
        {
        }

        public void DisplayActionFieldEarnBorder(int amount, ActionFieldType actionFieldType)
        {
        }

        public void InteractionEarnFarmFields(Guid playerId)
        {
        }

        public void InteractionPlaceFutterTrog(int futtertrogtoplace, Dictionary<RessourceType, int> payDictionary, Guid playerId, int freeAmount)
        {
        }


        public void DisplayActionFieldEarnAnimal(AnimalType animalType, int amount, ActionFieldType targetActionFieldType)
        {
        }

        public void InteractionUpgradeStall(BuildingType buildingType, Dictionary<RessourceType, int> payDictionary, Guid playerId, int buildingamount)
        {
        }

        public void InteractionChooseSpecialBuilding(List<BuildingType> availableBuildings, Guid playerId)
        {
        }

        public void InteractionPlaceBuilding(BuildingType buildingType, Guid playerId)
        {
        }

        public void DisplayActionDone(Guid playerId)
        {
        }

        public void DisplayPlaceBorders(Guid playerId, List<int> selectedBorders)
        {
        }

        public void DisplayPlayerEarnFarmFieldsAction(Guid playerId, BorderDirection selectedDirection, int newTopFieldId)
        {
        }

        public void DisplayPlaceFutterTrogs(Guid playerId, List<int> selectedFarmFields)
        {
        }

        public void DisplayUpgradeStalls(BuildingType buildingType, Guid playerId, List<int> selectedFarmFields)
        {
        }

        public void InteractionPayWoodStone(int amount, Guid playerId, ActionFieldType activeActionField)
        {
        }

        public void DisplayPlaceBuilding(BuildingType buildingType, Guid playerId, int selectedFarmField)
        {
        }

        public void DisplayChooseSpecialBuilding(BuildingType selectedbuilding, Guid playerId)
        {
        }

        public void InteractionPlayerChoseAnimal(List<AnimalType> animalTypes, Guid playerId)
        {
        }

        public void DisplayPlayerEarnAnimal(AnimalType chosenAnimal , Guid playerId,int amount)
        {
        }

        /// <summary>
        /// The phase notifications carry only a round index, or the current player and a flag, and
        /// are dropped like the rest.
        /// </summary>
        public void DisplayFillPhase(int RoundIndex)
        {
        }

        public void DisplayWorkPhase(Guid currentPlayer, bool actualchange)
        {
        }

        public void DisplayReturnPhase()
        {
        }

        /// <summary>
        /// showplayercontrols is ignored as well; this call does not invoke DisplayPlayerControls
        /// below, which is a separate empty member.
        /// </summary>
        public void DisplayBreeding(Dictionary<AnimalType,int> newAnimals, Guid playerId, bool showplayercontrols)
        {
        }
        public void DisplayPlayerControls(Guid playerId)
        {
        }

        public void DisplayLostAnimals(Dictionary<AnimalType,int> lostAnimals, Guid playerId)
        {
        }
        /// <summary>
        /// DisplayTurnEnded and DisplayEndTurnReady do nothing, so no turn-end notice is raised
        /// from here.
        /// </summary>
        public void DisplayTurnEnded()
        {
        }

        public void InteractionUpgradeWohnhuette(BuildingType buildingType, Guid playerId)
        {
        }

        public void DisplayUpgradeWohnhuette(BuildingType buildingType, Guid playerId, int selectedFarmField)
        {
        }

        /// <summary>
        /// The end-of-game call passes both score details, both totals, the winner id and the win
        /// and surrender flags; none of them is recorded here.
        /// </summary>
        public void DisplayEndGame(ABVScoreDetail player1ScoreDetail, ABVScoreDetail player2ScoreDetail, float totalPlayer1Score, float totalPlayer2Score, Guid winnerid, bool regularwin, bool surrender)
        {
        }

        public void DisplayAnimalPlaced(Guid playerid, AnimalType animalType, int targetField, int amount, bool autoplaced)
        {
        }

        public void DisplayAnimalRemoved(Guid playerId, AnimalType animalType, int targetField, int amount)
        {
        }

        public void DisplayEndTurnReady(Guid playerid)
        {
        }

        #region OUT MESSAGES

        /// <summary>
        /// Each Request member in this region takes the same values in the same order as the
        /// constructor of the matching Request*Message class, for example RequestPlaceAnimal and
        /// RequestPlaceAnimalMessage; here no message object is built.
        /// </summary>
        public void RequestPlaceWorker(Guid playerid, ActionFieldType targetField)
        {}

        public void RequestEndAction(Guid playerId)
        {}

        public void RequestEndTurn(Guid playerId)
        {}

        public void RequestPlaceAnimal(Guid playerId, AnimalType animaltype, int amount, int targetFarmField)
        {}

        public void RequestRemoveAnimal(Guid playerId, AnimalType animalType, int targetField, int amount)
        {}

        public void RequestCompleteActionPlaceObject(Guid playerId, List<int> targetObjectIds)
        {}

        public void RequestCompleteActionDone(Guid playerId)
        {}

        public void RequestCompleteActionDirection(Guid playerId, BorderDirection targetDirection)
        {}

        public void RequestCompleteActionChooseRessource(Guid playerId, RessourceType targetRessourceType)
        {}

        public void RequestCompleteActionChooseBuilding(Guid playerId, BuildingType targetBuildingType)
        {}

        public void RequestCompleteActionChooseAnimal(Guid playerId, AnimalType targetAnimalType)
        {}

        public void RequestCompleteActionOptional(Guid playerId, bool answer)
        {}

        #endregion
        public void DisplaySetMinAnimalToReproduce(Guid playerId, int value)
        {
        }
            

        /// <summary>
        /// The nested dictionary, an int key mapped to per-animal counts, is neither iterated nor
        /// copied.
        /// </summary>
        public void DisplayAddAnimalCapacitiesToFreeNeighboursAction(Guid playerId, Dictionary<int, Dictionary<AnimalType, int>> changedfieldsdict)
        {
        }

        /// <summary>
        /// The IAction passed in is not kept, so no reference to it outlives the call.
        /// </summary>
        public void DisplayAddActionTimeActionToPlayer(Guid playerId, IAction newAction)
        {
        }

        public void InteractionPlayerPayChosenAnimal(List<AnimalType> animaltypes, Guid playerId)
        {
        }

        public void InteractionPlayerEarnChosenRessource(Guid playerId)
        {
        }

        public void DisplayPlayerEarnAnimals(Dictionary<AnimalType, int> earnedAnimals, Guid id)
        {
        }

        /// <summary>
        /// locaCode may be null or empty because nothing reads it.
        /// </summary>
        public void InteractionOptional(string locaCode, Guid playerId)
        {
        }

        public void InteractionMoveStallOrThrough(Guid playerId)
        {
        }

        public void DisplayMoveStallOrThrough(Guid playerId, int fromId, int toId, bool answer)
        {
        }

        /// <summary>
        /// RequestAdditionalAction and RequestCompleteMoveStallTrough, outside the region, also
        /// match the constructors of RequestAdditionalActionMessage and
        /// RequestCompleteMoveStallTroughMessage argument for argument, and likewise build nothing.
        /// </summary>
        public void RequestAdditionalAction(Guid playerid, string actionType)
        {
        }

        public void RequestCompleteMoveStallTrough(Guid playerId, int fromid, int toid, bool istrough)
        {
        }
    }
}
