using System;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Messages.Signals.ToServer
{
    /// <summary>
    /// Defines a completion of an action request signal send from a client to server.
    /// </summary>
    public class RequestCompleteActionOptionalSignal : garvoVoBaseSignal<RequestCompleteActionOptionalSignal>
    {
        /// <summary>
        /// Returns a new instance of the type "RequestCompleteActionOptionalSignal"
        /// </summary>
        public RequestCompleteActionOptionalSignal()
        {
            // not needed
        }

        /// <summary>
        /// Returns a new instance of the type "RequestCompleteActionOptionalSignal"
        /// with all necessary values
        /// </summary>
        /// <param name="gameid">GameId</param>
        /// <param name="answer">Answer</param>
       public RequestCompleteActionOptionalSignal(Guid gameid, bool answer)
        {
            // GameId comes from garvoVoBaseSignal and is set only by this overload.
            base.GameId = gameid;
            // A plain bool, so the parameterless overload yields false, which cannot be told apart
            // from an explicit no.
            Answer = answer;
        }

        /// <summary>
        /// Gets or sets the answer.
        /// </summary>
        public bool Answer { get; set; }
    }
}
