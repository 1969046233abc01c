/*
 * Serializable request to move an object from one id to another for a player, with a flag saying
 * whether it is a trough. MessageType holds the full type name and is what MessageAsText returns.
 */
using System;
using garvoVo.Logic.Base.garvoVoMessaging;

namespace garvoVo.Logic.ABV.Messages.Messages
{
    [Serializable]
    public class RequestCompleteMoveStallTroughMessage : garvoVoMessageBase
    {
        public RequestCompleteMoveStallTroughMessage()
        {
            MessageType = typeof(RequestCompleteMoveStallTroughMessage).ToString();
        }

        public RequestCompleteMoveStallTroughMessage(Guid playerId, int fromid, int toid, bool istrough)
        {
            MessageType = typeof(RequestCompleteMoveStallTroughMessage).ToString();
            PlayerId = playerId;
            FromId = fromid;
            ToId = toid;
            // No check is made here that FromId and ToId differ or that either id exists; the
            // values are carried as given.
            IsTrough = istrough;
        }

        public Guid PlayerId{ get; set; }

        public int FromId{ get; set; }

        public int ToId{ get; set; }

        public bool IsTrough { get; set;}


        public sealed override string MessageType { get; set;}


        #region implemented abstract members of garvoVoMessageBase

        public sealed override Guid GameId { get; set; }

        public sealed override Guid MessageID { get; set; }

        public override string MessageAsText ()
        {
            return this.MessageType;
        }

        #endregion
    }
}
