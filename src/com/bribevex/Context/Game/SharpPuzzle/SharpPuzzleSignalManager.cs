/*
 * Declares the puzzle start signal and a singleton that owns the view-level signals: revive,
 * restart, add an item after a video, and red-packet refreshes for two screens, which carry a
 * RedPacketButtonParameter. Each signal is a readonly field created with its
 * SharpPuzzleSignalManager. Dispatchers such as SharpPuzzleModel.Revive and the listeners
 * therefore meet on the same objects through Singleton<SharpPuzzleSignalManager>.Instance.
 */
using com.bribevex.Common;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public class SharpPuzzleStartSignal : Signal
    {
    }

    public class SharpPuzzleSignalManager : Singleton<SharpPuzzleSignalManager>
    {
        public readonly ViewManager ViewSignalManager = new ViewManager();

        public class ViewManager
        {
            /// <summary>
            /// 复活
            /// </summary>
            public readonly Signal GameReviveSignal = new Signal();

            /// <summary>
            /// 重新开始
            /// </summary>
            public readonly Signal RestartSignal = new Signal();

            /// <summary>
            /// 看视频增加道具
            /// </summary>
            public readonly Signal AddItemSignal = new Signal();

            /// <summary>
            /// 刷新主界面红包
            /// </summary>
            public readonly Signal<RedPacketButtonParameter> IdiomMainUIRedPacketRefreshSignal = new Signal<RedPacketButtonParameter>();

            /// <summary>
            /// 刷新填空界面红包
            /// </summary>
            public readonly Signal<RedPacketButtonParameter> IdiomFillInTheBlankUIRedPacketRefreshSignal = new Signal<RedPacketButtonParameter>();
        }
    }
}
