/*
 * The game-level StrangeIoC context. It maps the game signal manager, the model and the start
 * command, binds the service and the send-message command, and dispatches GameStartSignal once
 * started.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using com.bribevex.Common;

namespace com.bribevex.Context.Game
{
    public class GameContext : SignalMVCSContext<GameStartSignal>
    {
        public GameContext(MonoBehaviour view) : base(view)
        {

        }

        public override IContext Start()
        {
            var result = base.Start();
            // The signal is fetched and dispatched only after base.Start, so the bindings made in
            // MapBindings already exist.
            InjectionBinder.GetInstance<GameStartSignal>().Dispatch();
            return result;
        }

        protected override void MapBindings()
        {
            this.MapBindings<GameSignalManager , GameModel , GameStartCommand>(Singleton<GameSignalManager>.Instance, Singleton<GameModel>.Instance);

            // CrossContext makes this one GSService instance injectable in the other contexts'
            // commands as well.
            InjectionBinder.Bind<IGSService>().To<GSService>().ToSingleton().CrossContext();

            CommandBinder.Bind(Singleton<GameSignalManager>.Instance.ServiceSignalManager.SendCGMessageSignal).To<SendCGMessageCommand>();
        }
    }
}
