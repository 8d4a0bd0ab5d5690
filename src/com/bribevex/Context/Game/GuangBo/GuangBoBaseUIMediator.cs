/*
 * Defines the GuangBo start signal and a base mediator that receives the GuangBo model and signal
 * manager through injection.
 */
using com.bribevex.Common;


namespace com.bribevex.Context.Game.GuangBo
{
    public class GuangBoStartSignal : strange.extensions.signal.impl.Signal { }

    public abstract class GuangBoBaseUIMediator : UIMediator
    {

        [Inject]
        public GuangBoModel Model { get; set; }

        [Inject]
        public GuangBoSignalManager SignalManager { get; set; }
    }
}
