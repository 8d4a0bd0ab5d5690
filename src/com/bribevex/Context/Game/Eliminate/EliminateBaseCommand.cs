/*
 * Base classes for eliminate commands that receive the eliminate model, signal manager and service
 * through injection; the message variant also receives the incoming message object.
 */
using com.bribevex.Common;

namespace com.bribevex.Context.Game.Eliminate
{
    public abstract class EliminateBaseCommand : CommandBase
    {
        [Inject]
        public EliminateModel Model { get; set; }
        
        [Inject]
        public EliminateSignalManager SignalManager { get; set; }
        
        [Inject]
        public IGSService Service { get; set; }
    }

    public abstract class EliminateBaseMessageHandleCommand : EliminateBaseCommand,IMessageHandleCommand
    {
        /// <summary>
        /// The injected message object that a message handling command works on.
        /// </summary>
        [Inject]
        public object MessageContent { get; set; }

    }
}
