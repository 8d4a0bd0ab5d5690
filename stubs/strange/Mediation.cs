// Stand-in for StrangeIoC's strange.extensions.mediation (views and their mediators; own code, not Strange's).
using System;
using System.Collections.Generic;
using strange.extensions.context.impl;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.mediation.api
{
    public interface IMediationBinder
    {
        MediationBinding Bind<TView>();
    }
}

namespace strange.extensions.mediation.impl
{
    // Registers with the context of the nearest ContextView above it (on Awake, or on Start as a last try,
    // then with the first context), and leaves it when destroyed.
    public class View : MonoBehaviour
    {
        private MVCSContext _context;

        internal bool RegisteredWithContext { get; set; }

        protected virtual void Awake()
        {
            if (!RegisteredWithContext)
            {
                BubbleToContext(false);
            }
        }

        protected virtual void Start()
        {
            if (!RegisteredWithContext)
            {
                BubbleToContext(true);
            }
        }

        protected virtual void OnDestroy()
        {
            _context?.RemoveView(this);
            _context = null;
        }

        internal void RegisterWith(MVCSContext context)
        {
            RegisteredWithContext = true;
            _context = context;
            context.AddView(this);
        }

        private void BubbleToContext(bool finalTry)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var contextView = (ContextView)t.gameObject.FindComponent(typeof(ContextView));
                if (contextView != null && contextView.Context is MVCSContext context)
                {
                    RegisterWith(context);
                    return;
                }
            }
            if (finalTry && MVCSContext.FirstContext != null)
            {
                RegisterWith(MVCSContext.FirstContext);
            }
        }
    }

    /// <summary>
    /// Only OnRegister and OnRemove exist as hooks here. Strange's Mediator also offers
    /// PreRegister, OnEnabled and OnDisabled.
    /// </summary>
    public class Mediator : MonoBehaviour
    {
        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }

    /// <summary>
    /// A binding here can only list mediator types. Strange's MediationBinding also has
    /// ToAbstraction, which hands the mediator the view under another type.
    /// </summary>
    public class MediationBinding
    {
        internal readonly List<Type> Mediators = new List<Type>();

        public MediationBinding To<TMediator>() where TMediator : Mediator
        {
            Mediators.Add(typeof(TMediator));
            return this;
        }
    }

    public class MediationBinder : IMediationBinder
    {
        private readonly Dictionary<Type, MediationBinding> _bindings = new Dictionary<Type, MediationBinding>();
        private readonly Dictionary<View, List<Mediator>> _mediators = new Dictionary<View, List<Mediator>>();

        [Inject]
        public InjectionBinder InjectionBinder { get; set; }

        public MediationBinding Bind<TView>()
        {
            if (!_bindings.TryGetValue(typeof(TView), out var binding))
            {
                binding = new MediationBinding();
                _bindings.Add(typeof(TView), binding);
            }
            return binding;
        }

        // Views below it that have not registered yet join first; then the view is injected, and each bound
        // mediator is added beside it, injected (the view by its own classes) and registered.
        internal void Add(View view, MVCSContext context)
        {
            foreach (var child in view.GetComponentsInChildren<View>(true))
            {
                if (child != view && !child.RegisteredWithContext)
                {
                    child.RegisterWith(context);
                }
            }
            InjectionBinder.Inject(view, null);
            if (!_bindings.TryGetValue(view.GetType(), out var binding))
            {
                return;
            }
            var supplied = new Dictionary<Type, object>();
            for (var t = view.GetType(); t != typeof(View); t = t.BaseType)
            {
                supplied[t] = view;
            }
            var mediators = new List<Mediator>();
            _mediators[view] = mediators;
            foreach (var type in binding.Mediators)
            {
                var mediator = (Mediator)view.gameObject.AddComponent(type);
                mediators.Add(mediator);
                InjectionBinder.Inject(mediator, supplied);
                mediator.OnRegister();
            }
        }

        internal void Remove(View view)
        {
            if (_mediators.Remove(view, out var mediators))
            {
                foreach (var mediator in mediators)
                {
                    mediator.OnRemove();
                }
            }
        }
    }
}
