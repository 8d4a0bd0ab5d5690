/*
 * Abstract base for Eliminate views. Like the mediator base, it exposes the injected
 * EliminateModel and EliminateSignalManager, so subclasses can read board state and raise signals
 * without declaring them.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Eliminate
{
    public abstract class EliminateBaseUIView : UIView
    {
        // --------------------------Model--------------------------

        [Inject]
        public EliminateModel Model { get; set; }

        // --------------------------SignalManager--------------------------

        [Inject]
        public EliminateSignalManager SignalManager { get; set; }
    }
}
