using System;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;

namespace garvoVo.Logic.ABV.Messages.Signals.ToServer
{
    /// <summary>
    /// Defines a "RequestEndTurn" request signal send from a client to server.
    /// </summary>
    public class RequestEndTurnSignal : garvoVoBaseSignal<RequestEndTurnSignal>
    {
        /// <summary>
        /// Returns a new instance of the type "RequestEndTurnSignal"
        /// </summary>
        public RequestEndTurnSignal()
        {
            // not needed
        }

        /// <summary>
        /// Returns a new instance of the type "RequestEndTurnSignal"
        /// with all necessary values
        /// </summary>
        /// <param name="gameid">GameId</param>
        public RequestEndTurnSignal(Guid gameid)
        {
            // The game id is the whole payload of this class; the parameterless overload does not
            // set it.
            base.GameId = gameid;
        }
    }
}
