// Stand-in for Unity's player loop: the frame driver that examples, tests and drivers call (headless engine for .NET; not Unity's code).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Time;
            public float Repeat;
            public bool Cancelled;
        }

        private sealed class DestroyEntry
        {
            public Object Target;
            public float Time;
        }

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        private static readonly List<Component> s_PendingStart = new List<Component>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<DestroyEntry> s_Destroys = new List<DestroyEntry>();
        private static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
        private static int s_MainThreadId = Thread.CurrentThread.ManagedThreadId;
        private static float s_FixedAccumulator;
        private static bool s_QuitHandled;
        internal static bool s_InFrame;

        public static float Speed { get; set; } = 1f;

        public static bool IsMainThread
        {
            get { return Thread.CurrentThread.ManagedThreadId == s_MainThreadId; }
        }

        public static void Post(Action action)
        {
            if (action != null)
            {
                s_Posted.Enqueue(action);
            }
        }

        public static void Frame(float deltaTime = 1f / 30f)
        {
            s_MainThreadId = Thread.CurrentThread.ManagedThreadId;
            Time.BeginFrame(deltaTime);
            s_InFrame = true;
            try
            {
                RunFrame();
            }
            finally
            {
                s_InFrame = false;
                Time.EndFrame();
            }
        }

        private static void RunFrame()
        {
            RunPosted();
            RunStarts();
            s_FixedAccumulator += Time.deltaTime;
            int steps = 0;
            // This loop stops at 20 fixed steps a frame and then drops the leftover time. With
            // Time.deltaTime at 1 second and fixedDeltaTime at 0.02, that gives 20 FixedUpdate
            // calls instead of 50. Unity instead bounds the catch-up by clamping the frame time to
            // Time.maximumDeltaTime.
            while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f && steps < 20)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                steps++;
                Broadcast("FixedUpdate");
                Coroutines.Resume(Coroutines.Phase.Fixed);
            }
            if (steps == 20)
            {
                s_FixedAccumulator = 0f;
            }
            Broadcast("Update");
            RunInvokes();
            Coroutines.Resume(Coroutines.Phase.Update);
            Broadcast("LateUpdate");
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            RunDestroys();
            if (Application.s_QuitRequested)
            {
                HandleQuit();
            }
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            RunUntil(null, seconds, deltaTime);
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds, float deltaTime = 1f / 30f)
        {
            Stopwatch watch = Stopwatch.StartNew();
            float elapsed = 0f;
            while (true)
            {
                if (condition != null && condition())
                {
                    return true;
                }
                if (elapsed >= maxSeconds - 1e-4f || Application.s_QuitRequested)
                {
                    return false;
                }
                Frame(deltaTime);
                elapsed += deltaTime;
                if (Speed > 0f && !float.IsInfinity(Speed))
                {
                    double ahead = elapsed / Speed - watch.Elapsed.TotalSeconds;
                    if (ahead > 0.001)
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(ahead));
                    }
                }
            }
        }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void Register(Component c)
        {
            if (c is Behaviour)
            {
                s_Behaviours.Add((Behaviour)c);
            }
        }

        internal static GameObject[] AllGameObjects()
        {
            s_Objects.RemoveAll(go => go.m_Destroyed);
            return s_Objects.ToArray();
        }

        internal static int RootIndex(GameObject go)
        {
            int index = 0;
            foreach (GameObject o in s_Objects)
            {
                if (ReferenceEquals(o, go))
                {
                    return index;
                }
                if (!o.m_Destroyed && ReferenceEquals(o.m_Transform.m_Parent, null) && o.m_DontDestroyOnLoad == go.m_DontDestroyOnLoad)
                {
                    index++;
                }
            }
            return index;
        }

        internal static void Activate(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            bool goActive = c.m_GameObject.activeInHierarchy;
            if (goActive && !c.m_Awoken)
            {
                c.m_Awoken = true;
                Messages.Send(c, "Awake", null, false);
                if (c.m_Destroyed)
                {
                    return;
                }
                goActive = c.m_GameObject.activeInHierarchy;
            }
            bool shouldLive = goActive && (!(c is Behaviour) || ((Behaviour)c).enabled);
            if (shouldLive && !c.m_Live)
            {
                c.m_Live = true;
                if (!c.m_Started && !s_PendingStart.Contains(c))
                {
                    s_PendingStart.Add(c);
                }
                Messages.Send(c, "OnEnable", null, false);
            }
            else if (!shouldLive && c.m_Live)
            {
                c.m_Live = false;
                Messages.Send(c, "OnDisable", null, false);
            }
        }

        private static void CollectHierarchy(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                CollectHierarchy(child.m_GameObject, into);
            }
        }

        internal static void ActivateHierarchy(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            CollectHierarchy(go, all);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    Activate(c);
                }
            }
        }

        internal static void DeactivateHierarchy(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            CollectHierarchy(go, all);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c.m_Live)
                    {
                        Activate(c);
                    }
                    if (c is MonoBehaviour && !c.m_GameObject.activeInHierarchy)
                    {
                        Coroutines.StopAll((MonoBehaviour)c);
                    }
                }
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (delay <= 0f)
            {
                if (obj.m_DestroyQueued)
                {
                    return;
                }
                obj.m_DestroyQueued = true;
            }
            s_Destroys.Add(new DestroyEntry { Target = obj, Time = Time.time + Math.Max(0f, delay) });
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed || go.m_Dying)
            {
                return;
            }
            List<GameObject> all = new List<GameObject>();
            CollectHierarchy(go, all);
            foreach (GameObject g in all)
            {
                g.m_Dying = true;
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c.m_Live && !c.m_Destroyed)
                    {
                        c.m_Live = false;
                        Messages.Send(c, "OnDisable", null, false);
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c.m_Awoken && !c.m_Destroyed)
                    {
                        Messages.Send(c, "OnDestroy", null, false);
                    }
                }
            }
            Transform parent = go.m_Transform.m_Parent;
            if (!ReferenceEquals(parent, null))
            {
                parent.m_Children.Remove(go.m_Transform);
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components)
                {
                    ForgetComponent(c);
                }
                g.m_Destroyed = true;
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.m_Live)
            {
                c.m_Live = false;
                Messages.Send(c, "OnDisable", null, false);
            }
            if (c.m_Awoken && !c.m_Destroyed)
            {
                Messages.Send(c, "OnDestroy", null, false);
            }
            c.m_GameObject.m_Components.Remove(c);
            ForgetComponent(c);
        }

        private static void ForgetComponent(Component c)
        {
            c.m_Destroyed = true;
            c.m_Live = false;
            s_PendingStart.Remove(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.StopAll(mb);
                CancelInvoke(mb, null);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            if (Messages.Find(target.GetType(), method, false) == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new InvokeEntry { Target = target, Method = method, Time = Time.time + Math.Max(0f, time), Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
            {
                if (ReferenceEquals(e.Target, target) && (method == null || e.Method == method))
                {
                    e.Cancelled = true;
                }
            }
            s_Invokes.RemoveAll(e => e.Cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour target)
        {
            foreach (InvokeEntry e in s_Invokes)
            {
                if (!e.Cancelled && ReferenceEquals(e.Target, target))
                {
                    return true;
                }
            }
            return false;
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.Cancelled || Time.time < e.Time)
                {
                    continue;
                }
                if (!Object.IsAlive(e.Target))
                {
                    e.Cancelled = true;
                    continue;
                }
                if (e.Repeat > 0f)
                {
                    e.Time += e.Repeat;
                }
                else
                {
                    e.Cancelled = true;
                }
                Messages.Send(e.Target, e.Method, null, false);
            }
            s_Invokes.RemoveAll(e => e.Cancelled);
        }

        private static void RunPosted()
        {
            int count = s_Posted.Count;
            Action action;
            while (count-- > 0 && s_Posted.TryDequeue(out action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static void RunStarts()
        {
            for (int i = 0; i < s_PendingStart.Count; i++)
            {
                Component c = s_PendingStart[i];
                if (c.m_Destroyed || c.m_Started)
                {
                    s_PendingStart.RemoveAt(i--);
                    continue;
                }
                if (!c.m_Live)
                {
                    continue;
                }
                c.m_Started = true;
                s_PendingStart.RemoveAt(i--);
                Messages.Send(c, "Start", null, false);
            }
        }

        private static void Broadcast(string message)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Live && b.m_Started && !b.m_Destroyed && Messages.Has(b, message))
                {
                    Messages.Send(b, message, null, false);
                }
            }
        }

        private static void SendToAll(string message, object arg)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b is MonoBehaviour && b.m_Live && !b.m_Destroyed)
                {
                    Messages.Send(b, message, arg, true);
                }
            }
        }

        private static void RunDestroys()
        {
            if (s_Destroys.Count == 0)
            {
                return;
            }
            List<DestroyEntry> due = s_Destroys.FindAll(e => e.Time <= Time.time);
            s_Destroys.RemoveAll(e => e.Time <= Time.time);
            foreach (DestroyEntry e in due)
            {
                if (Object.IsAlive(e.Target))
                {
                    e.Target.DestroyNow();
                }
            }
        }

        internal static void HandleQuit()
        {
            if (s_QuitHandled)
            {
                return;
            }
            s_QuitHandled = true;
            SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }
    }
}
