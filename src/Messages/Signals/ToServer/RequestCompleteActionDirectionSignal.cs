using System;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Messages.Signals.ToServer
{
    /// <summary>
    /// Defines a completion of an action request signal of chosing a direction send from a client to server.
    /// </summary>
    public class RequestCompleteActionDirectionSignal : garvoVoBaseSignal<RequestCompleteActionDirectionSignal>
    {
        /// <summary>
        /// Returns a new instance of the type "RequestCompleteActionDirectionSignal"
        /// </summary>
        public RequestCompleteActionDirectionSignal()
        {
            // not needed
        }

        /// <summary>
        /// Returns a new instance of the type "RequestCompleteActionDirectionSignal"
        /// with all necessary values
        /// </summary>
        /// <param name="gameid">GameId</param>
        /// <param name="targetDirection">The chosen direction</param>
        public RequestCompleteActionDirectionSignal(Guid gameid, BorderDirection targetDirection)
        {
            // GameId lives on garvoVoBaseSignal; this overload sets it, while the parameterless
            // one leaves it as the base class has it.
            base.GameId = gameid;
            // The property is named after its type, not after the targetDirection parameter; the
            // value is not range-checked.
            BorderDirection = targetDirection;
        }

        /// <summary>
        /// Gets or sets the Direction
        /// </summary>
        public BorderDirection BorderDirection { get; set; }
    }
}
