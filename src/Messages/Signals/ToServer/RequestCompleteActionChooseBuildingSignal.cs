using System;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Messages.Signals.ToServer
{
    /// <summary>
    /// Defines a completion of an action request signal of chosing a BuildingType send from a client to server.
    /// </summary>
    public class RequestCompleteActionChooseBuildingSignal : garvoVoBaseSignal<RequestCompleteActionChooseBuildingSignal>
    {
        /// <summary>
        /// Returns a new instance of the type "RequestCompleteActionChooseBuildingSignal"
        /// </summary>
        public RequestCompleteActionChooseBuildingSignal()
        {
            // not needed
        }

        /// <summary>
        /// Returns a new instance of the type "RequestCompleteActionChooseBuildingSignal"
        /// with all necessary values
        /// </summary>
        /// <param name="gameid">GameId</param>
        /// <param name="targetBuildingType">The chosen building type</param>
        public RequestCompleteActionChooseBuildingSignal(Guid gameid, BuildingType targetBuildingType)
        {
            // GameId lives on garvoVoBaseSignal; this overload sets it, while the parameterless
            // one leaves it as the base class has it.
            base.GameId = gameid;
            // Enum values are not range-checked, so any integer cast to BuildingType is carried on
            // as it is.
            TargetBuildingType = targetBuildingType;
        }

        /// <summary>
        /// Gets or sets the BuildingType.
        /// </summary>
        public BuildingType TargetBuildingType { get; set; }
    }
}
