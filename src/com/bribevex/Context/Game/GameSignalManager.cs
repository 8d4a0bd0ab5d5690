/*
 * Collects the game context's signals in one singleton, grouped into command, view and service
 * managers. Only the service group declares a signal.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using com.bribevex.Common;

namespace com.bribevex.Context.Game
{
    public class GameSignalManager : Singleton<GameSignalManager>
    {
        public readonly CommandManager CommandSignalManager = new CommandManager();
        public readonly ViewManager ViewSignalManager = new ViewManager();
        public readonly ServiceManager ServiceSignalManager = new ServiceManager();

        public class CommandManager
        {

        }

        public class ViewManager
        {

        }

        public class ServiceManager
        {
            /// <summary>
            /// GameContext binds this exact instance to SendCGMessageCommand, so the command runs
            /// only when this field's signal is dispatched.
            /// </summary>
            public readonly Signal<SendCGMessageCommand.CommandParam> SendCGMessageSignal = new Signal<SendCGMessageCommand.CommandParam>();
        }
    }
}
