using System;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Messages.Signals.ToServer
{
    /// <summary>
    /// Defines a "remove animal" request signal send from a client to server.
    /// </summary>
    public class RequestRemoveAnimalSignal : garvoVoBaseSignal<RequestRemoveAnimalSignal>
    {
        /// <summary>
        /// Returns a new instance of the type "RequestRemoveAnimalSignal"
        /// </summary>
        public RequestRemoveAnimalSignal()
        {
            // not needed
        }

        /// <summary>
        /// Returns a new instance of the type "RequestRemoveAnimalSignal"
        /// with all necessary values
        /// </summary>
        /// <param name="gameid">GameId</param>
        /// <param name="animaltype">Animaltype</param>
        /// <param name="amount">Amount</param>
        /// <param name="targetFarmField">Target farmfield</param>
        public RequestRemoveAnimalSignal(Guid gameid, AnimalType animaltype, int amount, int targetFarmField)
        {
            // GameId comes from garvoVoBaseSignal and is set only by this overload.
            base.GameId = gameid;
            AnimalType = animaltype;
            // Amount is not range-checked, so zero or negative counts are passed on unchanged.
            Amount = amount;
            // TargetFarmField is a plain int id; no bounds check happens here.
            TargetFarmField = targetFarmField;
        }

        /// <summary>
        /// Gets or sets the "AnimalType".
        /// </summary>
        public AnimalType AnimalType { get; set; }

        /// <summary>
        /// Gets or sets the Amount.
        /// </summary>
        public int Amount { get; set; }

        /// <summary>
        /// Gets or sets the target farmfield.
        /// </summary>
        public int TargetFarmField { get; set; }
    }
}
