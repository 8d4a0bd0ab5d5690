// Stand-in for StrangeIoC's strange.extensions.command (signal-bound commands; own code, not Strange's).
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;

namespace strange.extensions.command.api
{
    public interface ICommandBinder
    {
        CommandBinding Bind<TSignal>() where TSignal : BaseSignal;

        CommandBinding Bind(BaseSignal signal);
    }
}

namespace strange.extensions.command.impl
{
    public class Command
    {
        [Inject]
        public InjectionBinder InjectionBinder { get; set; }

        public virtual void Execute()
        {
            // Strange throws its own CommandException here. This stub throws
            // InvalidOperationException, so a catch for Strange's type would not see it.
            throw new InvalidOperationException(GetType().FullName + " must override Execute.");
        }
    }

    public class CommandBinding
    {
        internal readonly List<Type> Commands = new List<Type>();

        internal bool IsOnce { get; private set; }

        public CommandBinding To<TCommand>() where TCommand : Command
        {
            Commands.Add(typeof(TCommand));
            return this;
        }

        // The binding is dropped after its first dispatch.
        public CommandBinding Once()
        {
            IsOnce = true;
            return this;
        }
    }

    // On each dispatch of a bound signal: a new instance of each bound command, injected (the payload by its
    // declared types, the rest from the context), then Execute.
    public class SignalCommandBinder : ICommandBinder
    {
        private readonly Dictionary<BaseSignal, CommandBinding> _bindings = new Dictionary<BaseSignal, CommandBinding>();

        [Inject]
        public InjectionBinder InjectionBinder { get; set; }

        // The signal is the context's instance of TSignal, bound as a singleton if it is not bound yet.
        public CommandBinding Bind<TSignal>() where TSignal : BaseSignal
        {
            if (InjectionBinder.GetBinding(typeof(TSignal), null) == null)
            {
                InjectionBinder.Bind<TSignal>().ToSingleton();
            }
            return Bind(InjectionBinder.GetInstance<TSignal>());
        }

        public CommandBinding Bind(BaseSignal signal)
        {
            if (!_bindings.TryGetValue(signal, out var binding))
            {
                binding = new CommandBinding();
                _bindings.Add(signal, binding);
                signal.CommandListener += OnDispatch;
            }
            return binding;
        }

        internal void UnbindAll()
        {
            foreach (var signal in _bindings.Keys)
            {
                signal.CommandListener -= OnDispatch;
            }
            _bindings.Clear();
        }

        private void OnDispatch(BaseSignal signal, object[] payload)
        {
            if (!_bindings.TryGetValue(signal, out var binding))
            {
                return;
            }
            if (binding.IsOnce)
            {
                _bindings.Remove(signal);
                signal.CommandListener -= OnDispatch;
            }
            var supplied = new Dictionary<Type, object>();
            var types = signal.PayloadTypes;
            for (int i = 0; i < types.Length; i++)
            {
                supplied[types[i]] = payload[i];
            }
            foreach (var type in binding.Commands.ToArray())
            {
                var command = (Command)Activator.CreateInstance(type);
                InjectionBinder.Inject(command, supplied);
                command.Execute();
            }
        }
    }
}
