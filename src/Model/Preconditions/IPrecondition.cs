/*
 * One precondition of an action: its kind, taken from PreconditionType, and whether it is
 * Blocking. The interface holds no checking logic, only these two settable properties.
 */
using garvoVo.Logic.ABV.Model;
using System;

namespace garvoVo.Logic.ABV.Model.Preconditions
{
    public interface IPrecondition
    {       
        PreconditionType PreconditionType { get; set; }

        /// <summary>
        /// Settable alongside the kind, so the same kind of check can be blocking for one action
        /// and not for another.
        /// </summary>
        bool Blocking { get; set; }
    }

    /// <summary>
    /// Members take implicit values from 0 in declaration order. Because the enum is Serializable,
    /// inserting a member anywhere but the end shifts the values of every member after it. Several
    /// kinds come in Min and Max pairs, such as ressource or animal amounts on a field.
    /// </summary>
    [Serializable]
    public enum PreconditionType
    {
        ActionFieldContainsRessource,
        ActionFieldUsed,
        ActivePlayerGuid,
        MinAnimalAmount,
        AnimalBirth,
        BuiltStall, 
        BuiltStallung, 
        BuiltWohnhuette,
        EmptyCorner,
        FreeFutterTrog,
        MaxRoundIndex,
        MinFeedingTroughAmount,
        MinRessource,
        MinRoundIndex,
        PlayerActionsLeft,
        RowEmptySpace,
        SpecialBuildingBuiltAmount,
        UnusedFarmfield,
        MinBorder,
        EmptySpace,
        StallStallungLeft,
        MaxRessourceOnField,
        MinRessourceOnField,
        MaxAnimalOnField,
        MinAnimalOnField,
        CanAffordSpecialBuilding,
        MinFutterTrog,
        InRoadRow,
        UnusedFarmfieldAsNeighbour,
        FinalRound,
        MaxRessource,
        OwnBuilding,
        MinAnimalOfMultipleTypes,
        GamePhase,
        StallOrThrough,
        BuildableFarmfield,
        FreeFutterTrogField,
        FreeBorderSpace,
        NextToBuilding,
        UnbuiltFuttertrog,
        OnUnbuiltFuttertrog,
    }
}
