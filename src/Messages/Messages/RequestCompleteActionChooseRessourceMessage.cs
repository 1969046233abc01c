/*
 * Serializable request that completes an action with the RessourceType a player picked. Both
 * constructors write the full type name to MessageType, which MessageAsText returns unchanged.
 */
using System;
using garvoVo.Logic.Base.garvoVoMessaging;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Messages.Messages
{
    [Serializable]
    public class RequestCompleteActionChooseRessourceMessage : garvoVoMessageBase
    {
        /// <summary>
        /// Without arguments, PlayerId stays Guid.Empty and RessourceType holds the enum's zero
        /// value.
        /// </summary>
        public RequestCompleteActionChooseRessourceMessage()
        {
            MessageType = typeof(RequestCompleteActionChooseRessourceMessage).ToString();
        }

        public RequestCompleteActionChooseRessourceMessage(Guid playerId, RessourceType ressourceType)
        {
            MessageType = typeof(RequestCompleteActionChooseRessourceMessage).ToString();
            PlayerId = playerId;
            RessourceType = ressourceType;
        }

        public Guid PlayerId{ get; set; }

        public RessourceType RessourceType{ get; set; }


        public sealed override string MessageType { get; set;}


        #region implemented abstract members of garvoVoMessageBase

        /// <summary>
        /// GameId and MessageID keep their default Guid.Empty unless a caller sets them, since no
        /// constructor here does.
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
