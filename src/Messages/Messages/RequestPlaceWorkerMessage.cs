/*
 * Serializable request to place a player's worker on the action field of the given
 * ActionFieldType. Both constructors set MessageType to the full type name, which MessageAsText
 * returns.
 */
using System;
using garvoVo.Logic.Base.garvoVoMessaging;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Messages.Messages
{
    [Serializable]
    public class RequestPlaceWorkerMessage : garvoVoMessageBase
    {
        public RequestPlaceWorkerMessage()
        {
            MessageType = typeof(RequestPlaceWorkerMessage).ToString();
        }

        public RequestPlaceWorkerMessage(Guid playerid, ActionFieldType targetField)
        {
            MessageType = typeof(RequestPlaceWorkerMessage).ToString();
            PlayerId = playerid;
            // The enum is stored unchecked, and the parameterless constructor leaves TargetField
            // at its zero value and PlayerId as Guid.Empty.
            TargetField = targetField;

        }

        public ActionFieldType TargetField{ get; set; }

        public Guid PlayerId{ get; set; }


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
