/*
 * Wires the broadcast context. The shared signal manager and model singletons and the start
 * command go through the generic MapBindings. The column signal and the top-notice signal are then
 * bound to their commands, so dispatching either signal runs the matching command.
 */
using UnityEngine;
using com.bribevex.Context.UI;
using com.bribevex.Common;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game.GuangBo
{
    public class GuangBoContext : SignalMVCSContext<GuangBoStartSignal>
    {
        public GuangBoContext(MonoBehaviour view) : base(view) { }

        protected override void MapBindings()
        {
            this.MapBindings<GuangBoSignalManager, GuangBoModel, GuangBoStartCommand>
                (Singleton<GuangBoSignalManager>.Instance, Singleton<GuangBoModel>.Instance);

            CommandBinder.Bind(Singleton<GuangBoSignalManager>.Instance.CommandSignalManager.GuangBoColumnSignal)
                .To<GuangBoColumnCommand>();

            CommandBinder.Bind(Singleton<GuangBoSignalManager>.Instance.CommandSignalManager.TopNoticeSignal)
                .To<TopNoticeCommand>();
        }
    }
}
