/*
 * Serializable request naming a player and an additional action by string. Both constructors set
 * MessageType to the class's full type name, and MessageAsText returns that name rather than the
 * payload.
 */
using System;
using garvoVo.Logic.Base.garvoVoMessaging;

namespace garvoVo.Logic.ABV.Messages.Messages
{
    [Serializable]
    public class RequestAdditionalActionMessage : garvoVoMessageBase
    {
        public RequestAdditionalActionMessage()
        {
            MessageType = typeof(RequestAdditionalActionMessage).ToString();
        }

        public RequestAdditionalActionMessage(Guid playerid,string actionType)
        {
            MessageType = typeof(RequestAdditionalActionMessage).ToString();
            PlayerId = playerid;
            ActionType = actionType;

        }

        public Guid PlayerId{ get; set; }

        /// <summary>
        /// ActionType is stored exactly as passed; null or unrecognised strings are not checked
        /// here.
        /// </summary>
        public string ActionType {get; set;}


        public sealed override string MessageType { get; set;}


        #region implemented abstract members of garvoVoMessageBase

        /// <summary>
        /// GameId and MessageID are not set by either constructor.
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
