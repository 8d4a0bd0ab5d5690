/*
 * Base for views: StrangeIoC injects the context's root GameObject into every view deriving from
 * it.
 */
using strange.extensions.mediation.impl;

namespace com.bribevex.Context
{
    /// <summary>
    /// 所有显示类的基类
    /// 用于tools获取 需要UI自动化的类型
    /// </summary>
    public abstract class ViewBase : View, IContextInjectInterface
    {
        [Inject(strange.extensions.context.api.ContextKeys.CONTEXT_VIEW)]
        public UnityEngine.GameObject ContextView { get; set; }
    }
}
