// Stand-in for Unity's UnityEngine.MonoBehaviour (headless engine for .NET; not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)Messages.Call(this, m, value);
            return routine == null ? null : Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, routine, null);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutines.Stop(this, null, methodName);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            EngineLoop.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvoke(this, methodName);
        }

        public bool IsInvoking()
        {
            return EngineLoop.IsInvoking(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    internal static class Messages
    {
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo Find(Type type, string name, bool allowArg = true)
        {
            lock (s_Cache)
            {
                Dictionary<string, MethodInfo> byName;
                if (!s_Cache.TryGetValue(type, out byName))
                {
                    byName = new Dictionary<string, MethodInfo>();
                    s_Cache[type] = byName;
                }
                MethodInfo found;
                string key = allowArg ? name + "/1" : name;
                if (byName.TryGetValue(key, out found))
                {
                    return found;
                }
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(flags))
                    {
                        if (m.Name == name && m.GetParameters().Length <= (allowArg ? 1 : 0) && !m.IsGenericMethodDefinition)
                        {
                            if (found == null || m.GetParameters().Length < found.GetParameters().Length)
                            {
                                found = m;
                            }
                        }
                    }
                    if (found != null)
                    {
                        break;
                    }
                }
                byName[key] = found;
                return found;
            }
        }

        internal static object Call(object target, MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static bool Has(Component c, string name)
        {
            return Find(c.GetType(), name, false) != null;
        }

        internal static bool Send(Component c, string name, object value = null, bool allowArg = true)
        {
            MethodInfo m = Find(c.GetType(), name, allowArg);
            if (m == null)
            {
                return false;
            }
            object result = Call(c, m, value);
            if (result is IEnumerator && c is MonoBehaviour && !c.m_Destroyed)
            {
                Coroutines.Start((MonoBehaviour)c, (IEnumerator)result, null);
            }
            return true;
        }
    }
}
