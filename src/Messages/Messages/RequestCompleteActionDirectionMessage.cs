/*
 * Serializable request that completes an action with a BorderDirection chosen by a player.
 * MessageType holds the full type name from either constructor, and MessageAsText returns just
 * that.
 */
using System;
using garvoVo.Logic.Base.garvoVoMessaging;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Messages.Messages
{
    [Serializable]
    public class RequestCompleteActionDirectionMessage : garvoVoMessageBase
    {
        public RequestCompleteActionDirectionMessage()
        {
            MessageType = typeof(RequestCompleteActionDirectionMessage).ToString();
        }

        public RequestCompleteActionDirectionMessage(Guid playerId, BorderDirection targetDirection)
        {
            MessageType = typeof(RequestCompleteActionDirectionMessage).ToString();
            PlayerId = playerId;
            // The constructor's targetDirection parameter is stored in the property named
            // BorderDirection.
            BorderDirection = targetDirection;
        }

        public Guid PlayerId{ get; set; }

        public BorderDirection BorderDirection{ get; set; }


        public sealed override string MessageType { get; set;}


        #region implemented abstract members of garvoVoMessageBase

        /// <summary>
        /// GameId and MessageID are left for the caller to set.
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
