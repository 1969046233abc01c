/*
 * Wraps an AnimalSnapshotMessage in a signal that also implements IGameReplySignal. The message
 * constructor stores the reference as given, while the parameterless one leaves Snapshot null
 * until it is assigned.
 */
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.Logic.ABV.Messages.Messages;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Games;

namespace garvoVo.Logic.ABV.Messages.Signals.FromServer
{
    public class AnimalSnapshotSignal : garvoVoBaseSignal<AnimalSnapshotSignal>, IGameReplySignal
    {
        public AnimalSnapshotSignal(AnimalSnapshotMessage msg)
        {
            Snapshot = msg;
        }

        public AnimalSnapshotSignal()
        {
        }

        public AnimalSnapshotMessage Snapshot { get; set; }
    }
}
