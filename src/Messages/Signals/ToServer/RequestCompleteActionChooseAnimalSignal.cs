using System;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Messages.Signals.ToServer
{
    /// <summary>
    /// Defines a completion of an action request signal of chosing an animaltype send from a client to server.
    /// </summary>
    public class RequestCompleteActionChooseAnimalSignal : garvoVoBaseSignal<RequestCompleteActionChooseAnimalSignal>
    {
        /// <summary>
        /// Returns a new instance of the type "RequestCompleteActionChooseAnimalSignal"
        /// </summary>
        public RequestCompleteActionChooseAnimalSignal()
        {
            // not needed
        }

        /// <summary>
        /// Returns a new instance of the type "RequestCompleteActionChooseAnimalSignal"
        /// with all necessary values
        /// </summary>
        /// <param name="gameid">GameId</param>
        /// <param name="targetAnimalType">The chosen animaltype</param>
        public RequestCompleteActionChooseAnimalSignal(Guid gameid, AnimalType targetAnimalType)
        {
            // GameId lives on garvoVoBaseSignal; this overload sets it, while the parameterless
            // one leaves it as the base class has it.
            base.GameId = gameid;
            // Enum values are not range-checked, so any integer cast to AnimalType is carried on
            // as it is.
            TargetAnimalType = targetAnimalType;
        }

        /// <summary>
        /// Gets or sets the "animaltype".
        /// </summary>
        public AnimalType TargetAnimalType { get; set; }
    }
}
