/*
 * Serializable request carrying a player's true or false answer to an optional action step. Both
 * constructors set MessageType to the full type name, which MessageAsText returns.
 */
using System;
using garvoVo.Logic.Base.garvoVoMessaging;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Messages.Messages
{
    [Serializable]
    public class RequestCompleteActionOptionalMessage : garvoVoMessageBase
    {
        public RequestCompleteActionOptionalMessage()
        {
            MessageType = typeof(RequestCompleteActionOptionalMessage).ToString();
        }

        public RequestCompleteActionOptionalMessage(Guid playerId, bool answer)
        {
            MessageType = typeof(RequestCompleteActionOptionalMessage).ToString();
            PlayerId = playerId;
            // The parameterless constructor leaves Answer false, which cannot be told apart from
            // an explicit false answer.
            Answer = answer;
        }

        public Guid PlayerId{ get; set; }

        public bool Answer{ get; set; }


        public sealed override string MessageType { get; set;}


        #region implemented abstract members of garvoVoMessageBase

        /// <summary>
        /// GameId and MessageID are not sealed and are not set by either constructor.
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
