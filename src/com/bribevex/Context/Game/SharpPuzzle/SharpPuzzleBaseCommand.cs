/*
 * Base classes for SharpPuzzle commands. SharpPuzzleBaseCommand injects the puzzle model, its
 * signal manager and the shared IGSService. SharpPuzzleBaseMessageHandleCommand adds the received
 * message as a plain object, which subclasses must cast.
 */
using UnityEngine;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    //通用命令的基类
    public abstract class SharpPuzzleBaseCommand : CommandBase
    {
        [Inject]
        public SharpPuzzleModel Model
        {
            get;
            set;
        }

        [Inject]
        public SharpPuzzleSignalManager SignalManager
        {
            get;
            set;
        }
        
        [Inject]
        public IGSService Service
        {
            get;
            set;
        }
    }

    public abstract class SharpPuzzleBaseMessageHandleCommand:SharpPuzzleBaseCommand , IMessageHandleCommand
    {
        //接受到的消息内容
        [Inject]
        public object MessageContent
        {
            get;
            set;
        }
    }
}
