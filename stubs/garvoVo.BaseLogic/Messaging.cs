// Stand-in for the maker's game server and client framework (signals, messages and API commands), which can't be had:
// the base types that the game logic's signals, messages and analytics events derive from.
using System;

namespace garvoVo.BaseLogic.garvoVoMessaging.Signals
{
    public class garvoVoBaseSignal<T>
    {
        public Guid GameId { get; set; }
    }
}

namespace garvoVo.BaseLogic.garvoVoMessaging.Signals.Games
{
    public interface IGameReplySignal
    {
    }
}

namespace garvoVo.Logic.Base.garvoVoMessaging
{
    [Serializable]
    public abstract class garvoVoMessageBase
    {
        public abstract string MessageType { get; set; }

        public abstract Guid GameId { get; set; }

        public abstract Guid MessageID { get; set; }

        public abstract string MessageAsText();
    }
}

namespace garvoVo.Logic.Base.garvoVoApiCommands
{
    public abstract class IddNetApiCommand
    {
        public abstract string Command { get; }
    }
}
