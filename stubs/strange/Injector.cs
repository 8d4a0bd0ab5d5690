// Stand-in for StrangeIoC's injector: the global [Inject]/[PostConstruct] attributes and strange.extensions.injector.impl (own small IoC; not Strange's code).
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.extensions.injector.impl;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class Inject : Attribute
{
    public Inject()
    {
    }

    public Inject(object name)
    {
        Name = name;
    }

    public object Name { get; }
}

[AttributeUsage(AttributeTargets.Method)]
public class PostConstruct : Attribute
{
}

namespace strange.extensions.injector.impl
{
    public class InjectionBinding
    {
        private readonly InjectionBinder _binder;

        internal InjectionBinding(InjectionBinder binder, Type key, object name)
        {
            _binder = binder;
            Key = key;
            Name = name;
        }

        internal Type Key { get; }
        internal object Name { get; }
        internal Type Concrete { get; private set; }
        internal bool HasValue { get; private set; }
        internal bool IsSingleton { get; private set; }
        internal object Value { get; set; }

        public InjectionBinding To<T>()
        {
            Concrete = typeof(T);
            return this;
        }

        public InjectionBinding ToValue(object value)
        {
            Value = value;
            HasValue = true;
            return this;
        }

        // A value binding stays the value; otherwise one instance is made on first use and kept.
        public InjectionBinding ToSingleton()
        {
            IsSingleton = true;
            return this;
        }

        // Moves the binding to the binder that every context shares.
        public InjectionBinding CrossContext()
        {
            _binder.MoveToCrossContext(this);
            return this;
        }
    }

    public class InjectionBinder
    {
        private sealed class InjectionPoints
        {
            public readonly List<(Action<object, object> Set, Type Type, object Name)> Members = new List<(Action<object, object>, Type, object)>();
            public readonly List<MethodInfo> PostConstructs = new List<MethodInfo>();
        }

        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, InjectionPoints> s_Points = new Dictionary<Type, InjectionPoints>();
        private readonly Dictionary<(Type, object), InjectionBinding> _bindings = new Dictionary<(Type, object), InjectionBinding>();

        internal InjectionBinder(InjectionBinder crossContextBinder)
        {
            CrossContextBinder = crossContextBinder;
        }

        // Null for the shared binder itself.
        internal InjectionBinder CrossContextBinder { get; }

        public InjectionBinding Bind<T>() => Bind(typeof(T), null);

        internal InjectionBinding Bind(Type key, object name)
        {
            var binding = new InjectionBinding(this, key, name);
            _bindings[(key, name)] = binding;
            return binding;
        }

        public void Unbind<T>()
        {
            _bindings.Remove((typeof(T), null));
        }

        public T GetInstance<T>() => (T)GetInstance(typeof(T), null);

        internal InjectionBinding GetBinding(Type key, object name)
        {
            return _bindings.TryGetValue((key, name), out var binding) ? binding : CrossContextBinder?.GetBinding(key, name);
        }

        internal void MoveToCrossContext(InjectionBinding binding)
        {
            if (CrossContextBinder == null)
            {
                return;
            }
            if (_bindings.TryGetValue((binding.Key, binding.Name), out var local) && local == binding)
            {
                _bindings.Remove((binding.Key, binding.Name));
            }
            CrossContextBinder._bindings[(binding.Key, binding.Name)] = binding;
        }

        internal object GetInstance(Type key, object name)
        {
            var binding = GetBinding(key, name);
            if (binding == null)
            {
                // A missing binding throws InvalidOperationException here, where Strange throws
                // its own InjectionException.
                throw new InvalidOperationException("InjectionBinder has no binding for " + key.FullName + (name == null ? "" : " named " + name));
            }
            // A ToValue object or a kept singleton is returned as it is and never injected.
            // Strange injects into a ToValue object the first time it is handed out, unless
            // ToInject(false) was set.
            if (binding.HasValue || (binding.IsSingleton && binding.Value != null))
            {
                return binding.Value;
            }
            // Instances are always made with the parameterless constructor, so a class without one
            // makes Activator throw MissingMethodException. Strange can also inject constructor
            // arguments.
            var instance = Activator.CreateInstance(binding.Concrete ?? key);
            if (binding.IsSingleton)
            {
                binding.Value = instance;
            }
            return Inject(instance, null);
        }

        // Sets the [Inject] members (a supplied value of the member's type first, for unnamed ones), then calls the [PostConstruct] methods.
        internal object Inject(object target, IDictionary<Type, object> supplied)
        {
            var points = PointsOf(target.GetType());
            foreach (var (set, type, name) in points.Members)
            {
                object value = null;
                if (name != null || supplied == null || !supplied.TryGetValue(type, out value))
                {
                    value = GetInstance(type, name);
                }
                set(target, value);
            }
            foreach (var method in points.PostConstructs)
            {
                method.Invoke(target, null);
            }
            return target;
        }

        private static InjectionPoints PointsOf(Type type)
        {
            lock (s_Points)
            {
                if (s_Points.TryGetValue(type, out var cached))
                {
                    return cached;
                }
            }
            var points = new InjectionPoints();
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (var t in chain)
            {
                foreach (var property in t.GetProperties(Declared))
                {
                    var setter = property.GetSetMethod(true);
                    var inject = property.GetCustomAttribute<Inject>(true);
                    if (inject != null && setter != null && setter.GetBaseDefinition().DeclaringType == t)
                    {
                        points.Members.Add(((o, v) => property.SetValue(o, v), property.PropertyType, inject.Name));
                    }
                }
                foreach (var field in t.GetFields(Declared))
                {
                    var inject = field.GetCustomAttribute<Inject>(false);
                    if (inject != null)
                    {
                        points.Members.Add(((o, v) => field.SetValue(o, v), field.FieldType, inject.Name));
                    }
                }
                foreach (var method in t.GetMethods(Declared))
                {
                    var first = method.GetBaseDefinition();
                    if (method.IsDefined(typeof(PostConstruct), true) && !points.PostConstructs.Exists(m => m.MethodHandle == first.MethodHandle))
                    {
                        points.PostConstructs.Add(first);
                    }
                }
            }
            lock (s_Points)
            {
                s_Points[type] = points;
            }
            return points;
        }
    }
}
