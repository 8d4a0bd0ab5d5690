/*
 * Base for puzzle mediators that injects the shared puzzle model and signal manager, so subclasses
 * such as GameOverUIMediator can read state and dispatch signals.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public abstract class SharpPuzzleBaseUIMediator : UIMediator
    {
        // --------------------------Model--------------------------

        [Inject]
        public SharpPuzzleModel Model { get; set; }

        // --------------------------SignalManager--------------------------

        [Inject]
        public SharpPuzzleSignalManager SignalManager { get; set; }
    }
}
