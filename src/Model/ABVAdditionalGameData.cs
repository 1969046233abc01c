using garvoVo.BaseLogic.BaseModel;
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.Model
{
    /// <summary>
    /// Settings chosen for one game. The counts default to zero when not set.
    /// </summary>
    [Serializable]
    public class ABVAdditionalGameData : IAdditionalGameData
    {
        /// <summary>
        /// Erweiterung Ackerbau und Viehzucht Erweiterung 1
        /// </summary>
        public int FarmFieldExpansions { get; set; }

        /// <summary>
        /// Erweiterung Ackerbau und Viehzucht Erweiterung 2
        /// </summary>
        public int StallStallungen { get; set; }

        /// <summary>
        /// Erweiterung Ackerbau und Viehzucht Erweiterung 2
        /// </summary>
        public int FutterTrogCount { get; set; }

        /// <summary>
        /// Anzahl der Spielrunden.
        /// </summary>
        public int RoundAmount { get; set; }

        /// <summary>
        /// Anzahl der Arbeiter.
        /// </summary>
        public int WorkersAmount { get; set; }

        /// <summary>
        /// Neither list is created here, so both stay null unless the caller assigns them.
        /// </summary>
        public List<string> SelectedBuildings { get; set; }

        public List<string> AdditionalHardAITemplates { get; set; }
    }
}
