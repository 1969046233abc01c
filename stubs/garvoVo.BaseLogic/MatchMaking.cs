// Stand-in for the maker's game server and client framework (garvoVo.BaseLogic.Social, .MatchMaking), which can't be had:
// what the host hands to GameLogicController.CreateNewGame.
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.BaseLogic.Social
{
    public class PlayerIdNamePic
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
    }
}

namespace garvoVo.BaseLogic.MatchMaking
{
    using garvoVo.BaseLogic.Social;

    public class CustomGameDescription
    {
        public GameType GameType { get; set; }
        public Guid GameId { get; set; }
        public int TurnTimeInMinutes { get; set; }
        public List<PlayerIdNamePic> SortedPlayerNamePairs { get; set; }
        public IAdditionalGameData AdditionalGameData { get; set; }
    }
}
