/*
 * Serializable request that completes an action by naming the int ids of the objects a player
 * places. MessageType is set to the full type name, and MessageAsText returns it.
 */
using System;
using System.Collections.Generic;
using garvoVo.Logic.Base.garvoVoMessaging;

namespace garvoVo.Logic.ABV.Messages.Messages
{
    [Serializable]
    public class RequestCompleteActionPlaceObjectMessage : garvoVoMessageBase
    {
        public RequestCompleteActionPlaceObjectMessage()
        {
            MessageType = typeof(RequestCompleteActionPlaceObjectMessage).ToString();
        }

        public RequestCompleteActionPlaceObjectMessage(Guid playerId, List<int> targetObjectIds)
        {
            MessageType = typeof(RequestCompleteActionPlaceObjectMessage).ToString();
            PlayerId = playerId;
            // The caller's list is stored by reference, not copied, so later changes to it show in
            // the message; a null list is kept as null.
            TargetObjectIds = targetObjectIds;
        }

        public Guid PlayerId{ get; set; }

        public List<int> TargetObjectIds{ get; set; }


        public sealed override string MessageType { get; set;}


        #region implemented abstract members of garvoVoMessageBase

        public override Guid GameId { get; set; }

        public override Guid MessageID { get; set; }

        public override string MessageAsText ()
        {
            return this.MessageType;
        }

        #endregion
    }
}
