/*
 * Base for mediators: StrangeIoC injects the context's root GameObject, the common and SDK
 * managers, the UI signal manager and the UI model before the mediator registers.
 */
using com.bribevex.Common;
using strange.extensions.mediation.impl;

namespace com.bribevex.Context
{
    /// <summary>
    /// 中介类基类
    /// </summary>
    public abstract class MediatorBase : Mediator, IContextInjectInterface
    {
        [Inject(strange.extensions.context.api.ContextKeys.CONTEXT_VIEW)]
        public UnityEngine.GameObject ContextView { get; set; }

        [Inject]
        public CommonManager CommonManager { get; set; }
        
        [Inject]
        public SDK.UnitySDKManager UnitySDKManager { get; set; }

        [Inject]
        public UI.UISignalManager UISignalManager { get; set; }

        [Inject]
        public UI.UIModel UIModel { get; set; }
    }
}
