using System;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.Messages.Signals.ToServer
{
    /// <summary>
    /// Defines a completion of an action "place object request" signal send from a client to server.
    /// </summary>
    public class RequestCompleteActionPlaceObjectSignal : garvoVoBaseSignal<RequestCompleteActionPlaceObjectSignal>
    {
        /// <summary>
        /// Returns a new instance of the type "RequestCompleteActionPlaceObjectSignal"
        /// </summary>
        public RequestCompleteActionPlaceObjectSignal()
        {
            // not needed
        }

        /// <summary>
        /// Returns a new instance of the type "RequestCompleteActionPlaceObjectSignal"
        /// with all necessary values
        /// </summary>
        /// <param name="gameid">GameId</param>
        /// <param name="targetObjectIds">All target object ids the user choose to place something on.</param>
       public RequestCompleteActionPlaceObjectSignal(Guid gameid, List<int> targetObjectIds)
        {
            // GameId comes from garvoVoBaseSignal and is set only by this overload.
            base.GameId = gameid;
            // The caller's list is stored by reference, so later changes to it show in the signal;
            // null, empty and duplicate ids pass unchecked.
            TargetObjectIds = targetObjectIds;
        }

        /// <summary>
        /// Gets or sets the "Target Object Ids".
        /// </summary>
        public List<int> TargetObjectIds { get; set; }
    }
}
