using System;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;

namespace garvoVo.Logic.ABV.Messages.Signals.ToServer
{
    /// <summary>
    /// Defines a completion of an action request signal send from a client to server.
    /// </summary>
    public class RequestCompleteMoveStallTroughSignal : garvoVoBaseSignal<RequestCompleteMoveStallTroughSignal>
    {
        /// <summary>
        /// Returns a new instance of the type "RequestCompleteMoveStallTroughSignal"
        /// </summary>
        public RequestCompleteMoveStallTroughSignal()
        {
            // not needed
        }

        /// <summary>
        /// Returns a new instance of the type "RequestCompleteMoveStallTroughSignal"
        /// with all necessary values
        /// </summary>
        /// <param name="gameid">GameId</param>
        /// <param name="fromid">ActionFieldId the stall/trough is taken off from</param>
        /// <param name="toid">ActionFieldId the stall/trough is placed on</param>
        /// <param name="isthrough">True = trough moved, False = Stall moved</param>
        public RequestCompleteMoveStallTroughSignal(Guid gameid, int fromid, int toid, bool isthrough)
        {
            // GameId comes from garvoVoBaseSignal and is set only by this overload.
            base.GameId = gameid;
            // FromId and ToId are not compared, so equal ids are accepted here.
            FromId = fromid;
            ToId = toid;
            // IsThrough keeps the parameter's spelling; it is the only flag telling trough from
            // stall, and the parameterless overload leaves it false, meaning a stall.
            IsThrough = isthrough;
        }

         /// <summary>
         /// ActionFieldId the stall/trough is taken off from
         /// </summary>
         public int FromId { get; set; }

         /// <summary>
         /// ActionFieldId the stall/trough is placed on
         /// </summary>
         public int ToId { get; set; }

         /// <summary>
         /// True = trough moved, False = Stall moved
         /// </summary>
         public bool IsThrough { get; set; }
    }
}
