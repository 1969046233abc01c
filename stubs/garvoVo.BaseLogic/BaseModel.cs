// Stand-in for the maker's game server and client framework (garvoVo.BaseLogic.BaseModel), which can't be had:
// only the types and members that the game logic uses.
using System;
using System.Collections.Generic;

namespace garvoVo.BaseLogic.BaseModel
{
    public enum GameType
    {
        ABV
    }

    public interface IBaseGame<G, P, S>
    {
    }

    public interface IBasePlayerBase
    {
    }

    public interface IBasePlayer<P, S> : IBasePlayerBase
    {
    }

    public interface IGameStatistics
    {
        IGameStatistics Combine(IGameStatistics first, IGameStatistics second);
    }

    public interface IAdditionalGameData
    {
    }

    [Serializable]
    public class NetworkGameInfos
    {
    }

    [Serializable]
    public class MetaGameInfos
    {
        public GameType GameType { get; set; }
        public TimeSpan TimeForTurn { get; set; }
        public DateTime GameStartDate { get; set; }
        public DateTime NextTurnDueTime { get; set; }
        public DateTime GameEndDate { get; set; }
        public bool GameEnded { get; set; }
        public Guid WinnerId { get; set; }
        public Dictionary<Guid, int> PlayerIdRankDictionary { get; set; }
    }

    [Serializable]
    public class TurnStep
    {
        public List<object> Actions { get; set; } = new List<object>();
    }
}
