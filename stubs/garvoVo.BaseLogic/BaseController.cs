// Stand-in for the maker's game server and client framework (garvoVo.BaseLogic.BaseController), which can't be had:
// the interface through which the host drives a game's logic, and the base of the logic's message manager.
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.MatchMaking;

namespace garvoVo.BaseLogic.BaseController
{
    public interface IMessageManagerBase
    {
    }

    public interface IGameLogicController<G, P, S>
    {
        G CreateNewGame(CustomGameDescription gameDescription);

        void StartGame(G game, IMessageManagerBase messageManager);

        IAdditionalGameData GetAdditionalGameData(G game);

        Dictionary<Guid, int> GetCurrentGamePosition(G game);

        void SetCasualAiPlayers(G game, List<Guid> ais);
    }
}
