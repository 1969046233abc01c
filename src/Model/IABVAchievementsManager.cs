/*
 * Unlocks achievements for a user identified by Guid, one method per achievement. Each method
 * takes only the user id, so whoever calls it decides when the unlock is earned.
 */
using System;

namespace garvoVo.Logic.ABV.Model
{
    public interface IABVAchievementsManager
    {
        void UnlockNoob(Guid userid);

        void UnlockELOquent(Guid userid);

        void UnlockPeasant(Guid userid);

        void UnlockFarmer(Guid userid);

        void UnlockLandOwner(Guid userid);

        void UnlockAgricola(Guid userid);

        void UnlockTruffleFarmer(Guid userid);

        void UnlockHorseTrader(Guid userid);

        void UnlockDairyFarmer(Guid userid);

        void UnlockSheepherder(Guid userid);

        void UnlockWoodCutter(Guid userid);

        void UnlockMason(Guid userid);

        void UnlockReedWeaver(Guid userid);

        void UnlockBuilder(Guid userid);
    }
}
