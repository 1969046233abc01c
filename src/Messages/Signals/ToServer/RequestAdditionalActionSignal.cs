using System;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;

namespace garvoVo.Logic.ABV.Messages.Signals.ToServer
{
    /// <summary>
    /// Defines a action request signal send from a client to server.
    /// </summary>
    public class RequestAdditionalActionSignal : garvoVoBaseSignal<RequestAdditionalActionSignal>
    {
        /// <summary>
        /// Returns a new instance of the type "RequestAdditionalActionSignal"
        /// </summary>
        public RequestAdditionalActionSignal()
        {
            // not needed
        }

        /// <summary>
        /// Returns a new instance of the type "RequestAdditionalActionSignal"
        /// with all necessary values
        /// </summary>
        /// <param name="gameid">GameId</param>
        /// <param name="actionType">ActionType of the action</param>
        public RequestAdditionalActionSignal(Guid gameid, string actionType)
        {
            // GameId lives on garvoVoBaseSignal; only this overload sets it here, while the
            // parameterless one leaves it as the base class has it.
            base.GameId = gameid;
            // Stored as given: null, empty or unknown action type strings are not checked here.
            ActionType = actionType;
        }

        /// <summary>
        /// Action type of the action
        /// </summary>
        public string ActionType { get; set; }
    }
}
