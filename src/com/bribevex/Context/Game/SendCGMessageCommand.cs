/*
 * Declares the command that GameContext binds to SendCGMessageSignal, together with the
 * CommandParam type. The signal carries a CommandParam, and the command receives it through the
 * injected Param property.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game
{
    public class SendCGMessageCommand : GameBaseCommand
    {
        [Inject]
        public CommandParam Param { get; set; }

        public override void Execute()
        {
        }

        public class CommandParam
        {
            public object Message;
            public Action ResponseCallback;
            public bool IgnoreMinSendMessageInterval;
            public bool IgnoreReconnect;
        }
    }
}
