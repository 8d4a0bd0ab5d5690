// Stand-in for StrangeIoC's strange.extensions.context (MVCSContext and ContextView; own code, not Strange's).
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
    public enum ContextKeys
    {
        CONTEXT_VIEW,
    }

    public interface IContext
    {
        IContext Start();
    }
}

namespace strange.extensions.context.impl
{
    public class ContextView : MonoBehaviour
    {
        public IContext Context { get; set; }

        protected virtual void OnDestroy()
        {
            (Context as MVCSContext)?.OnRemove();
        }
    }

    // Made by a ContextView's MonoBehaviour and started at once. Every context shares the first live
    // context's cross-context binder; views with no ContextView above them fall back to the first context.
    public abstract class MVCSContext : IContext
    {
        private static MVCSContext s_FirstContext;

        protected MVCSContext(MonoBehaviour view)
        {
            ContextView = view.gameObject;
            if (FirstContext == null)
            {
                s_FirstContext = this;
            }
            InjectionBinder = new InjectionBinder(s_FirstContext == this ? new InjectionBinder(null) : s_FirstContext.InjectionBinder.CrossContextBinder);
            if (view is ContextView contextView)
            {
                contextView.Context = this;
            }
            AddCoreComponents();
            Start();
        }

        // The first context whose ContextView still lives.
        internal static MVCSContext FirstContext
        {
            get
            {
                if (s_FirstContext != null && (GameObject)s_FirstContext.ContextView == null)
                {
                    s_FirstContext = null;
                }
                return s_FirstContext;
            }
        }

        public object ContextView { get; }

        public InjectionBinder InjectionBinder { get; }

        public ICommandBinder CommandBinder { get; private set; }

        public IMediationBinder MediationBinder { get; private set; }

        /// <summary>
        /// Start here binds the context view, fetches the two binders and maps bindings. Strange's
        /// Start also runs postBindings and addContext.
        /// </summary>
        public virtual IContext Start()
        {
            InjectionBinder.Bind(typeof(GameObject), ContextKeys.CONTEXT_VIEW).ToValue(ContextView);
            CommandBinder = InjectionBinder.GetInstance<ICommandBinder>();
            MediationBinder = InjectionBinder.GetInstance<IMediationBinder>();
            MapBindings();
            return this;
        }

        protected virtual void AddCoreComponents()
        {
            InjectionBinder.Bind<InjectionBinder>().ToValue(InjectionBinder);
            // Commands bind to SignalCommandBinder by default here. Strange's MVCSContext binds
            // EventCommandBinder, and signal-based contexts must unbind it and rebind.
            InjectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
            InjectionBinder.Bind<IMediationBinder>().To<MediationBinder>().ToSingleton();
        }

        protected abstract void MapBindings();

        internal void AddView(View view)
        {
            ((MediationBinder)MediationBinder).Add(view, this);
        }

        internal void RemoveView(View view)
        {
            ((MediationBinder)MediationBinder).Remove(view);
        }

        // The context's commands stop answering their signals.
        internal void OnRemove()
        {
            (CommandBinder as SignalCommandBinder)?.UnbindAll();
            if (s_FirstContext == this)
            {
                s_FirstContext = null;
            }
        }
    }
}
