using System;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;

namespace garvoVo.Logic.ABV.Messages.Signals.ToServer
{
    /// <summary>
    /// Defines a completion of an action done signal send from a client to server.
    /// </summary>
    public class RequestCompleteActionDoneSignal : garvoVoBaseSignal<RequestCompleteActionDoneSignal>
    {
        /// <summary>
        /// Returns a new instance of the type "RequestCompleteActionDoneSignal"
        /// </summary>
        public RequestCompleteActionDoneSignal()
        {
            // not needed
        }

        /// <summary>
        /// Returns a new instance of the type "RequestCompleteActionDoneSignal"
        /// with all necessary values
        /// </summary>
        /// <param name="gameid">GameId</param>
        public RequestCompleteActionDoneSignal(Guid gameid)
        {
            // The game id is the whole payload of this class; the parameterless overload does not
            // set it.
            base.GameId = gameid;
        }
    }
}
