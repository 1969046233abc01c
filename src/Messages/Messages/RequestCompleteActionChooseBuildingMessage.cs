/*
 * Serializable request that completes an action with a chosen BuildingType for a player. Either
 * constructor puts the type's full name into MessageType, and that name is all MessageAsText
 * reports.
 */
using System;
using garvoVo.Logic.Base.garvoVoMessaging;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Messages.Messages
{
    [Serializable]
    public class RequestCompleteActionChooseBuildingMessage : garvoVoMessageBase
    {
        public RequestCompleteActionChooseBuildingMessage()
        {
            MessageType = typeof(RequestCompleteActionChooseBuildingMessage).ToString();
        }

        public RequestCompleteActionChooseBuildingMessage(Guid playerId, BuildingType buildingType)
        {
            MessageType = typeof(RequestCompleteActionChooseBuildingMessage).ToString();
            PlayerId = playerId;
            // The enum value is stored unchecked, so a value that is not a named BuildingType
            // member passes through as well.
            BuildingType = buildingType;
        }

        public Guid PlayerId{ get; set; }

        public BuildingType BuildingType{ get; set; }


        public sealed override string MessageType { get; set;}


        #region implemented abstract members of garvoVoMessageBase

        /// <summary>
        /// Neither constructor assigns GameId or MessageID.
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
