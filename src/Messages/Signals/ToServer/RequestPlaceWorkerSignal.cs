using System;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Messages.Signals.ToServer
{
    /// <summary>
    /// Defines a "garvoVoBaseSignal" to place a worker on a action field request send from a client to server.
    /// </summary>
    public class RequestPlaceWorkerSignal : garvoVoBaseSignal<RequestPlaceWorkerSignal>
    {
        /// <summary>
        /// Returns a new instance of the type "RequestPlaceWorkerSignal"
        /// </summary>
        public RequestPlaceWorkerSignal()
        {
            // not needed
        }

        /// <summary>
        /// Returns a new instance of the type "RequestPlaceWorkerSignal"
        /// with all necessary values
        /// </summary>
        /// <param name="gameid">GameId</param>
        /// <param name="targetField">The target field</param>
        public RequestPlaceWorkerSignal(Guid gameid, ActionFieldType targetField)
        {
            // GameId comes from garvoVoBaseSignal and is set only by this overload.
            base.GameId = gameid;
            // The target is an ActionFieldType rather than an id, so the signal names a kind of
            // field; values are not range-checked.
            ActionFieldType = targetField;
        }

        /// <summary>
        /// Gets or sets the "ActionFieldType".
        /// </summary>
        public ActionFieldType ActionFieldType { get; set; }
    }
}
