/*
 * Serializable request to end a player's turn, holding just the player id. MessageType gets the
 * full type name in either constructor, and MessageAsText returns only that name.
 */
using System;
using garvoVo.Logic.Base.garvoVoMessaging;

namespace garvoVo.Logic.ABV.Messages.Messages
{
    [Serializable]
    public class RequestEndTurnMessage : garvoVoMessageBase
    {
        public RequestEndTurnMessage()
        {
            MessageType = typeof(RequestEndTurnMessage).ToString();
        }

        public RequestEndTurnMessage(Guid playerId)
        {
            MessageType = typeof(RequestEndTurnMessage).ToString();
            PlayerId = playerId;
        }

        public Guid PlayerId{ get; set; }


        public sealed override string MessageType { get; set;}


        #region implemented abstract members of garvoVoMessageBase

        /// <summary>
        /// GameId and MessageID remain Guid.Empty unless a caller assigns them.
        /// </summary>
        public sealed override Guid GameId { get; set; }

        public sealed override Guid MessageID { get; set; }

        public override string MessageAsText ()
        {
            return this.MessageType;
        }

        #endregion
    }
}
