/*
 * Describes a newly created game as a command object: its chosen buildings, game type, country,
 * device id and two expansion flags, with a Command property that returns a fixed service path.
 */
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.Base.garvoVoApiCommands;

namespace garvoVo.Logic.ABV.Analytics
{
    public class ABVGameCreatedEvent : IddNetApiCommand
    {
        public override string Command
        {
            get { return "services/GameAnalytics/ABVGameCreatedEvent"; }
        }

        public List<string> ChosenBuildings { get; set; }
        public GameType GameType { get; set; }
        public string Country { get; set; }
        public Guid DeviceId { get; set; }
        public bool Expansion1 { get; set; }
        public bool Expansion2 { get; set; }
    }
}
