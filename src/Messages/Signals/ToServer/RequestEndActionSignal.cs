using System;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;

namespace garvoVo.Logic.ABV.Messages.Signals.ToServer
{
    /// <summary>
    /// Defines a "RequestEndAction" request signal send from a client to server.
    /// </summary>
    public class RequestEndActionSignal : garvoVoBaseSignal<RequestEndActionSignal>
    {
        /// <summary>
        /// Returns a new instance of the type "RequestEndActionSignal"
        /// </summary>
        public RequestEndActionSignal()
        {
            // not needed
        }

        /// <summary>
        /// Returns a new instance of the type "RequestEndActionSignal"
        /// with all necessary values
        /// </summary>
        /// <param name="gameid">GameId</param>
        public RequestEndActionSignal(Guid gameid)
        {
            // The game id is the whole payload of this class; the parameterless overload does not
            // set it.
            base.GameId = gameid;
        }
    }
}
