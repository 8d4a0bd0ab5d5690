// Stand-in for StrangeIoC's strange.extensions.signal.impl signals (own code; not Strange's).
using System;

namespace strange.extensions.signal.impl
{
    public abstract class BaseSignal
    {
        // The command binders listening; they run after the plain listeners, as in Strange.
        internal event Action<BaseSignal, object[]> CommandListener;

        internal abstract Type[] PayloadTypes { get; }

        protected void DispatchToCommands(object[] payload)
        {
            CommandListener?.Invoke(this, payload);
        }

        protected static TDelegate AddUnique<TDelegate>(TDelegate listeners, TDelegate callback) where TDelegate : Delegate
        {
            if (listeners != null && Array.IndexOf(listeners.GetInvocationList(), callback) >= 0)
            {
                return listeners;
            }
            return (TDelegate)Delegate.Combine(listeners, callback);
        }
    }

    /// <summary>
    /// These signals have no AddOnce. Strange's signals also take one-shot listeners that are
    /// dropped after the next Dispatch.
    /// </summary>
    public class Signal : BaseSignal
    {
        private Action _listeners;

        internal override Type[] PayloadTypes => Type.EmptyTypes;

        public void AddListener(Action callback) => _listeners = AddUnique(_listeners, callback);

        public void RemoveListener(Action callback) => _listeners -= callback;

        // Removes the listeners added with AddListener; command bindings stay.
        public void RemoveAllListeners() => _listeners = null;

        public void Dispatch()
        {
            _listeners?.Invoke();
            DispatchToCommands(Array.Empty<object>());
        }
    }

    public class Signal<T> : BaseSignal
    {
        private Action<T> _listeners;

        internal override Type[] PayloadTypes => new[] { typeof(T) };

        public void AddListener(Action<T> callback) => _listeners = AddUnique(_listeners, callback);

        public void RemoveListener(Action<T> callback) => _listeners -= callback;

        public void RemoveAllListeners() => _listeners = null;

        public void Dispatch(T value)
        {
            _listeners?.Invoke(value);
            DispatchToCommands(new object[] { value });
        }
    }

    public class Signal<T1, T2> : BaseSignal
    {
        private Action<T1, T2> _listeners;

        internal override Type[] PayloadTypes => new[] { typeof(T1), typeof(T2) };

        /// <summary>
        /// This two-value signal has no RemoveListener, which Strange's two-type Signal provides.
        /// </summary>
        public void AddListener(Action<T1, T2> callback) => _listeners = AddUnique(_listeners, callback);

        public void RemoveAllListeners() => _listeners = null;

        public void Dispatch(T1 value1, T2 value2)
        {
            _listeners?.Invoke(value1, value2);
            DispatchToCommands(new object[] { value1, value2 });
        }
    }
}
