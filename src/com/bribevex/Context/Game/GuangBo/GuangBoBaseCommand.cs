/*
 * Two abstract bases for broadcast commands: the first injects the shared model, signal manager
 * and service, and the second also injects an untyped message payload for message-handling
 * commands.
 */
using com.bribevex.Common;
using System;
using UnityEngine;

namespace com.bribevex.Context.Game.GuangBo
{
	/// <summary>
	/// GuangBo 指令基类
	/// </summary>
	public abstract class GuangBoBaseCommand : CommandBase
	{
        [Inject]
        public GuangBoModel Model { get; set; }

        [Inject]
        public GuangBoSignalManager SignalManager { get; set; }

        [Inject]
        public IGSService Service { get; set; }
    }


    /// <summary>
    /// GuangBo 消息处理指令基类
    /// </summary>
    public abstract class GuangBoBaseMessageHandleCommand : GuangBoBaseCommand, IMessageHandleCommand
    {
        /// <summary>
        /// Typed as object, so each handler must cast it to the payload type it expects.
        /// </summary>
        [Inject]
        public System.Object MessageContent { get; set; }
    }
}
