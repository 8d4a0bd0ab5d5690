/*
 * Singleton that groups GuangBo signals into command, view and service sets. Only the command set
 * has members: a signal carrying the text of each message to show in the column, and one for top
 * notice text. The view and service sets are empty.
 */
using com.bribevex.Common;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game.GuangBo
{
    public class GuangBoSignalManager : Singleton<GuangBoSignalManager>
    {
        /// <summary>
        /// The model dispatches GuangBoColumnSignal from this instance with each chosen message's
        /// text.
        /// </summary>
        public readonly CommandManager CommandSignalManager = new CommandManager();
        public readonly ViewManager ViewSignalManager = new ViewManager();
        public readonly ServiceManager ServiceSignalManager = new ServiceManager();

        public class CommandManager
        {
            /// <summary>
            /// 广播改变信号
            /// </summary>
            public readonly Signal<string> GuangBoColumnSignal = new Signal<string>();
            /// <summary>
            /// 顶部公告
            /// </summary>
            public readonly Signal<string> TopNoticeSignal = new Signal<string>();
        }

        public class ViewManager
        {

        }

        public class ServiceManager
        {

        }
    }
}
