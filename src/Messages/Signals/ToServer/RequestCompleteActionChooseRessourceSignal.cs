using System;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Messages.Signals.ToServer
{
    /// <summary>
    /// Defines a completion of an action request signal of chosing an RessourceType send from a client to server.
    /// </summary>
    public class RequestCompleteActionChooseRessourceSignal : garvoVoBaseSignal<RequestCompleteActionChooseRessourceSignal>
    {
        /// <summary>
        /// Returns a new instance of the type "RequestCompleteActionChooseRessourceSignal"
        /// </summary>
        public RequestCompleteActionChooseRessourceSignal()
        {
            // not needed
        }

        /// <summary>
        /// Returns a new instance of the type "RequestCompleteActionChooseRessourceSignal"
        /// with all necessary values
        /// </summary>
        /// <param name="gameid">GameId</param>
        /// <param name="ressourceType">The chosen ressource type</param>
        public RequestCompleteActionChooseRessourceSignal(Guid gameid, RessourceType ressourceType)
        {
            // GameId lives on garvoVoBaseSignal; this overload sets it, while the parameterless
            // one leaves it as the base class has it.
            base.GameId = gameid;
            // The property shares its name with its enum type; values are not range-checked, so
            // any cast integer is carried on.
            RessourceType = ressourceType;
        }

        /// <summary>
        /// Gets or sets the "RessourceType".
        /// </summary>
        public RessourceType RessourceType { get; set; }
    }
}
