/*
 * Base for commands in these contexts: StrangeIoC fills the marked properties with the common
 * manager, the SDK manager, the UI signal manager, the UI model and the context's root GameObject
 * before the command runs.
 */
using strange.extensions.command.impl;
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.Context
{
    /// <summary>
    /// 命令基类
    /// </summary>
    public class CommandBase : Command, IContextInjectInterface
    {
        [Inject]
        public CommonManager CommonManager { get; set; }
        
        protected DataManager DataManager => CommonManager.DataManager;

        [Inject(strange.extensions.context.api.ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public SDK.UnitySDKManager UnitySDKManager { get; set; }
        
        [Inject]
        public UI.UISignalManager UISignalManager { get; set; }
        
        [Inject]
        public UI.UIModel UIModel { get; set; }
    }
}
