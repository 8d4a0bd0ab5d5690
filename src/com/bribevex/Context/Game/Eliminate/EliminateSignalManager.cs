/*
 * Holds the Eliminate signals as a singleton, grouped into command, view and service holders; in
 * the code here, only the view holder has signals. Each signal is created once with its holder, so
 * anything that subscribes through the singleton shares the same signal objects.
 */
using com.bribevex.Common;
using strange.extensions.signal.impl;
using com.bribevex.Context.Game.SharpPuzzle;

namespace com.bribevex.Context.Game.Eliminate
{
    /// <summary>
    /// A standalone signal type with no payload, separate from the manager's fields.
    /// </summary>
    public class EliminateStartSignal : Signal
    {
    }

    public class EliminateSignalManager : Singleton<EliminateSignalManager>
    {
        /// <summary>
        /// Readonly, so listeners added to these holders stay on the same instances for the
        /// singleton's lifetime.
        /// </summary>
        public readonly CommandManager CommandSignalManager = new CommandManager();
        public readonly ViewManager ViewSignalManager = new ViewManager();
        public readonly ServiceManager ServiceSignalManager = new ServiceManager();

        public class CommandManager
        {
        }

        /// <summary>
        /// Signals for restart and for refreshing the board, hall, settlement, pause and catalogue
        /// screens, none with a payload, plus two red-packet refresh signals, one for the main UI
        /// and one for the hall, each carrying a RedPacketButtonParameter.
        /// </summary>
        public class ViewManager
        {
            /// <summary>
            /// 再来一次
            /// </summary>
            public readonly Signal EliminateRestartSignal = new Signal();

            /// <summary>
            /// 刷新可消除界面
            /// </summary>
            public readonly Signal EliminateRefreshtSignal = new Signal();

            /// <summary>
            /// 刷新某关卡
            /// </summary>
            public readonly Signal EliminateHallRefreshSignal = new Signal();

            /// <summary>
            /// 刷新胜利/失败结算界面
            /// </summary>
            public readonly Signal EliminateSettlementRefreshSignal = new Signal();

            /// <summary>
            /// 刷新暂停界面
            /// </summary>
            public readonly Signal EliminatePauseRefreshSignal = new Signal();

            /// <summary>
            /// 刷新图鉴界面
            /// </summary>
            public readonly Signal EliminateTuJianRefreshSignal = new Signal();

            /// <summary>
            /// 刷新红包界面
            /// </summary>
            public readonly Signal<RedPacketButtonParameter> EliminateMainUIRedPacketRefreshSignal = new Signal<RedPacketButtonParameter>();

            /// <summary>
            /// 刷新红包界面
            /// </summary>
            public readonly Signal<RedPacketButtonParameter> EliminateHallUIRedPacketRefreshSignal = new Signal<RedPacketButtonParameter>();
        }

        public class ServiceManager
        {
        }
    }
}
