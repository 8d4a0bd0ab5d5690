/*
 * Generic root view of a module, where subclasses pass themselves as TRoot so the static instance
 * and its context come back typed.
 */
using strange.extensions.context.impl;

namespace com.bribevex.Context
{
    /// <summary>
    /// 模块的根上下文
    /// </summary>
    public class ContextRoot<TRoot,TContext> : ContextView
        where TRoot : ContextRoot<TRoot,TContext>
        where TContext:MVCSContext
    {
        protected static TRoot s_Instance;
        public static TRoot Instance => s_Instance;

        public TContext CrossContext => s_Instance.Context as TContext;
    }
}
