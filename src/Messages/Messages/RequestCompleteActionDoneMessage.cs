/*
 * Serializable request marking a player's current action as complete, with the player id as its
 * only payload. MessageType is the full type name and is what MessageAsText returns.
 */
using System;
using garvoVo.Logic.Base.garvoVoMessaging;

namespace garvoVo.Logic.ABV.Messages.Messages
{
    [Serializable]
    public class RequestCompleteActionDoneMessage : garvoVoMessageBase
    {
        public RequestCompleteActionDoneMessage()
        {
            MessageType = typeof(RequestCompleteActionDoneMessage).ToString();
        }

        public RequestCompleteActionDoneMessage(Guid playerId)
        {
            MessageType = typeof(RequestCompleteActionDoneMessage).ToString();
            PlayerId = playerId;
        }

        public Guid PlayerId{ get; set; }



        public sealed override string MessageType { get; set;}


        #region implemented abstract members of garvoVoMessageBase

        /// <summary>
        /// GameId and MessageID are overridden without sealed here, unlike MessageType, so a
        /// subclass may override them again; neither constructor sets them.
        /// </summary>
        public override Guid GameId { get; set; }

        public override Guid MessageID { get; set; }

        public override string MessageAsText ()
        {
            return this.MessageType;
        }

        #endregion
    }
}
