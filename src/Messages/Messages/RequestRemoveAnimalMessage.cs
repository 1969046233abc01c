/*
 * Serializable request to take a number of one animal type off a farm field for a player.
 * MessageType is the full type name from either constructor, and MessageAsText returns only that.
 */
using System;
using garvoVo.Logic.Base.garvoVoMessaging;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Messages.Messages
{
    [Serializable]
    public class RequestRemoveAnimalMessage : garvoVoMessageBase
    {
        public RequestRemoveAnimalMessage()
        {
            MessageType = typeof(RequestRemoveAnimalMessage).ToString();
        }

        /// <summary>
        /// Parameters run targetField then amount, the reverse of RequestPlaceAnimalMessage, though
        /// both classes store them in the same-named properties TargetFarmField and Amount; neither
        /// value is checked.
        /// </summary>
        public RequestRemoveAnimalMessage(Guid playerId, AnimalType animalType, int targetField, int amount)
        {
            MessageType = typeof(RequestRemoveAnimalMessage).ToString();
            PlayerId = playerId;
            AnimalType = animalType;
            Amount = amount;
            TargetFarmField = targetField;
        }

        public int TargetFarmField{get;set;}
        public int Amount {get;set;}

        public AnimalType AnimalType{get;set;}
        public Guid PlayerId{get;set;}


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
