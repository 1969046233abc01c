using garvoVo.Logic.ABV.Model;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;

namespace garvoVo.Logic.ABV.Messages.Signals
{
    /// <summary>
    /// A test signal to start a test game
    /// </summary>
    public class AbvTestSignal : garvoVoBaseSignal<AbvTestSignal>
    {
        /// <summary>
        /// The test game to start.
        /// </summary>
        public Game Game { get; set; }
    }
}
