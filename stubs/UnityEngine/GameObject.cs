// Stand-in for Unity's UnityEngine.GameObject (headless engine for .NET; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Builds a GameObject around a Transform or RectTransform and registers it with EngineLoop
    /// unless it is made in asset mode. It answers activity, tag and component queries from its own
    /// fields, and it differs from Unity in that placeholder objects add the components they are
    /// asked for.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroyOnLoad;
        internal bool m_Placeholder;
        internal bool m_Dying;
        internal bool m_IsAsset;
        [ThreadStatic]
        private static bool s_AssetMode;
        private string m_Tag = "Untagged";

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, false, null)
        {
        }

        public GameObject(string name, params Type[] components)
            : this(name, false, components)
        {
        }

        internal GameObject(string name, bool rectTransform, Type[] components)
        {
            base.SetObjectName(name);
            bool wantsRect = rectTransform;
            if (components != null)
            {
                foreach (Type t in components)
                {
                    wantsRect |= typeof(RectTransform).IsAssignableFrom(t);
                }
            }
            m_Transform = (Transform)Component.Create(wantsRect ? typeof(RectTransform) : typeof(Transform), this);
            m_Components.Add(m_Transform);
            m_IsAsset = s_AssetMode;
            if (!m_IsAsset)
            {
                EngineLoop.Register(this);
            }
            if (components != null)
            {
                foreach (Type t in components)
                {
                    if (!typeof(Transform).IsAssignableFrom(t))
                    {
                        AddComponent(t);
                    }
                }
            }
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf || m_IsAsset)
                {
                    return false;
                }
                Transform parent = m_Transform.m_Parent;
                return ReferenceEquals(parent, null) || parent.m_GameObject.activeInHierarchy;
            }
        }

        internal bool ActiveForQuery
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf)
                {
                    return false;
                }
                Transform parent = m_Transform.m_Parent;
                return ReferenceEquals(parent, null) || parent.m_GameObject.ActiveForQuery;
            }
        }

        internal static GameObject CreatePlaceholder(string name, Transform parent)
        {
            bool previous = s_AssetMode;
            s_AssetMode = parent == null || parent.m_GameObject.m_IsAsset;
            try
            {
                GameObject go = new GameObject(name, true, null);
                go.m_Placeholder = true;
                if (parent != null)
                {
                    go.m_Transform.SetParent(parent, false);
                }
                return go;
            }
            finally
            {
                s_AssetMode = previous;
            }
        }

        /// <summary>
        /// Any int is kept here, whereas Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return m_Tag; }
            // Any string is accepted and null or empty becomes "Untagged", whereas Unity throws
            // for a tag that is not defined in the tag manager.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value)
            {
                return;
            }
            bool parentActive = ReferenceEquals(m_Transform.m_Parent, null) || m_Transform.m_Parent.m_GameObject.activeInHierarchy;
            m_ActiveSelf = value;
            if (parentActive)
            {
                if (value)
                {
                    EngineLoop.ActivateHierarchy(this);
                }
                else
                {
                    EngineLoop.DeactivateHierarchy(this);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Unlike Unity, a type marked DisallowMultipleComponent is added again when one is already
        /// present.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (m_Destroyed)
            {
                throw new InvalidOperationException("AddComponent on a destroyed GameObject " + name);
            }
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (typeof(RectTransform).IsAssignableFrom(componentType) && !(m_Transform is RectTransform))
                {
                    m_Transform = m_Transform.ReplaceWithRect();
                    m_Components[0] = m_Transform;
                    return m_Transform;
                }
                return componentType.IsInstanceOfType(m_Transform) ? m_Transform : null;
            }
            foreach (object attr in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent req = (RequireComponent)attr;
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && FindComponent(t) == null && !t.IsAbstract)
                    {
                        AddComponent(t);
                    }
                }
            }
            Component c = Component.Create(componentType, this);
            m_Components.Add(c);
            if (activeInHierarchy)
            {
                EngineLoop.Activate(c);
            }
            return c;
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        // Parts that code only probes for: a blank placeholder is a plain UI node and does not become a particle effect,
        // a nested canvas, a scroll view or a timed effect by being asked; a prefab file holds them where one is needed.
        private static readonly string[] s_ProbedOnly =
        {
            "UnityEngine.ParticleSystem", "UnityEngine.Canvas", "UnityEngine.UI.ScrollRect",
            "com.bribevex.SDK.UI.UIScrollViewContent", "com.bribevex.SDK.LifeTimeHelper"
        };

        private static bool IsProbedOnly(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (Array.IndexOf(s_ProbedOnly, t.FullName) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        internal Component GetOrCreate(Type type)
        {
            Component c = FindComponent(type);
            if (c == null && m_Placeholder && !m_Destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                && !IsProbedOnly(type))
            {
                c = AddComponent(type);
                PrefabFile.SerializedDefaults(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        /// <summary>
        /// Where Unity returns null when no component matches, a placeholder object adds the asked
        /// type and fills its serialized defaults, unless the type is abstract, an interface or
        /// probed-only. TryGetComponent only searches and never adds.
        /// </summary>
        public Component GetComponent(Type type)
        {
            return GetOrCreate(type);
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = (T)(object)FindComponent(typeof(T));
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            CollectComponents(typeof(T), result, false, true);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            CollectComponents(type, found, true, includeInactive);
            if (found.Count > 0)
            {
                return found[0];
            }
            return ActiveForQuery || includeInactive ? GetOrCreate(type) : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectComponents(typeof(T), result, true, includeInactive);
            return result.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
            {
                if (!t.m_GameObject.ActiveForQuery)
                {
                    continue;
                }
                Component c = t.m_GameObject.FindComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        internal void CollectComponents<T>(Type type, List<T> result, bool recursive, bool includeInactive)
        {
            if (!includeInactive && !ActiveForQuery)
            {
                return;
            }
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    result.Add((T)(object)c);
                }
            }
            if (recursive)
            {
                foreach (Transform child in m_Transform.m_Children.ToArray())
                {
                    child.m_GameObject.CollectComponents(type, result, true, includeInactive);
                }
            }
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// An undefined tag gives an empty array here, whereas Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                if (go.m_Tag == tag && go.activeInHierarchy)
                {
                    result.Add(go);
                }
            }
            return result.ToArray();
        }

        internal override void DestroyNow()
        {
            EngineLoop.DestroyGameObject(this);
        }
    }
}
