/*
 * Builds the login injection context, typed with LoginStartSignal as its start signal. MapBindings
 * hands the singleton signal manager and model to the base binding method, binds five command
 * signals to their command classes, and pairs the login view with its mediator.
 */
using com.bribevex.SDK;
using strange.extensions.command.api;
using strange.extensions.mediation.api;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game.Login
{
    public class LoginContext : SignalMVCSContext<LoginStartSignal>
    {
        public LoginContext(UnityEngine.MonoBehaviour view) : base(view)
        {
        }

        /// <summary>
        /// Strange injects a bound signal's payload values into the command by type. So
        /// CreateHumanSignal's int and string fill CreateHumanCommand's TemplateId and Name.
        /// </summary>
        protected override void MapBindings()
        {
            //绑定
            MapBindings<LoginSignalManager, LoginModel, LoginStartCommand>(Common.Singleton<LoginSignalManager>.Instance,
                        Common.Singleton<LoginModel>.Instance);
            //命令绑定

            CommandBinder.Bind(Common.Singleton<LoginSignalManager>.Instance.CommandSignalManager.CreateHumanSignal)
                         .To<CreateHumanCommand>();
            // The bool dispatched with LoginEnterSignal reaches LoginEnterCommand as its injected
            // isDefault property.
            CommandBinder.Bind(Common.Singleton<LoginSignalManager>.Instance.CommandSignalManager.LoginEnterSignal)
                         .To<LoginEnterCommand>();
            CommandBinder.Bind(Common.Singleton<LoginSignalManager>.Instance.CommandSignalManager
                                       .ShowReloginMessageBoxSignal).To<ShowReloginMessageBoxCommand>();
            CommandBinder.Bind(Common.Singleton<LoginSignalManager>.Instance.CommandSignalManager.ReloginSignal)
                         .To<ReloginCommand>();
            CommandBinder.Bind(Common.Singleton<LoginSignalManager>.Instance.CommandSignalManager.LoginQuitGameSignal)
                         .To<LoginQuitGameCommand>();

            // Registers LoginUIView with LoginUIMediator, so a mediator is created for each such
            // view and gets the view injected.
            BindUIView<LoginUIView, LoginUIMediator>();
        }
    }
}
