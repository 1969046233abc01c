/*
 * Serializable request carrying a player's chosen AnimalType to complete an action. MessageType is
 * set to the full type name in both constructors, and MessageAsText returns only that name.
 */
using System;
using garvoVo.Logic.Base.garvoVoMessaging;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Messages.Messages
{
    [Serializable]
    public class RequestCompleteActionChooseAnimalMessage : garvoVoMessageBase
    {
        /// <summary>
        /// The parameterless constructor leaves PlayerId as Guid.Empty and AnimalType at its enum
        /// default.
        /// </summary>
        public RequestCompleteActionChooseAnimalMessage()
        {
            MessageType = typeof(RequestCompleteActionChooseAnimalMessage).ToString();
        }

        public RequestCompleteActionChooseAnimalMessage(Guid playerId, AnimalType animalType)
        {
            MessageType = typeof(RequestCompleteActionChooseAnimalMessage).ToString();
            PlayerId = playerId;
            AnimalType = animalType;
        }

        public Guid PlayerId{ get; set; }

        public AnimalType AnimalType{ get; set; }


        public sealed override string MessageType { get; set;}


        #region implemented abstract members of garvoVoMessageBase

        /// <summary>
        /// GameId and MessageID start as Guid.Empty because neither constructor assigns them.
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
