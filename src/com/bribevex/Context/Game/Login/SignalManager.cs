/*
 * Declares the login start signal and a singleton that holds the login signals in command, view
 * and service groups. The type parameters of the command signals are the payloads that
 * LoginContext's bound commands receive. LoginUIMediator attaches view methods to five of the view
 * signals. Every signal is a readonly field created once with the singleton, so a listener stays
 * attached until it is removed.
 */
using com.bribevex.Common;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game.Login
{
    public class LoginStartSignal: Signal{}
    
    public class LoginSignalManager : Singleton<LoginSignalManager>
    {
        public readonly CommandManager CommandSignalManager = new CommandManager();
        public readonly ViewManager ViewSignalManager = new ViewManager();
        public readonly ServiceManager ServiceSignalManager = new ServiceManager();

        public class CommandManager
        {
            public readonly Signal<bool> LoginEnterSignal = new Signal<bool>();

            /// <summary>
            /// Carries the template id and name injected into CreateHumanCommand.
            /// </summary>
            public readonly Signal<int, string> CreateHumanSignal = new Signal<int, string>();

            public readonly Signal ShowReloginMessageBoxSignal = new Signal();

            public readonly Signal ReloginSignal = new Signal();

            public readonly Signal LoginQuitGameSignal = new Signal();
            
            public readonly Signal<bool> ShowTankInLoginSignal = new Signal<bool>();
        }

        public class ViewManager
        {
            //刷新选择服务器UI界面
            public readonly Signal<int> LoginRefreshChooseServerSignal=new Signal<int>();
            public readonly Signal<bool> LoginShowServerInfoSignal=new Signal<bool>();
            public readonly Signal LoginYYBSignal = new Signal();
            public readonly Signal<bool> LoginJintTouState = new Signal<bool>();
            public readonly Signal LoginSetUIState=new Signal();
            /// <summary>
            /// LoginUIMediator does not listen to this signal.
            /// </summary>
            public readonly Signal LoginChoseHumanWaitSignal=new Signal();
        }
        public class ServiceManager
        {
            
        }
    }
}
