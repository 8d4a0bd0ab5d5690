/*
 * Base view for GuangBo UI that receives the shared GuangBo model and signal manager through
 * injection.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.GuangBo
{
    public abstract class GuangBoBaseUIView : UIView
    {
        [Inject]
        public GuangBoModel Model { get; set; }

        [Inject]
        public GuangBoSignalManager SignalManager { get; set; }

    }

}
