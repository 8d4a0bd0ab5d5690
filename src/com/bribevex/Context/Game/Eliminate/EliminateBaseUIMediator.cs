/*
 * Abstract base for Eliminate mediators. It gives each subclass the shared EliminateModel and
 * EliminateSignalManager through [Inject] properties, which are filled by injection rather than in
 * constructors.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Eliminate
{
    public abstract class EliminateBaseUIMediator : UIMediator
    {
        // --------------------------Model--------------------------

        [Inject]
        public EliminateModel Model { get; set; }

        // --------------------------SignalManager--------------------------

        [Inject]
        public EliminateSignalManager SignalManager { get; set; }
    }
}
