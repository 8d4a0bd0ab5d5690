/*
 * Provides one MonoBehaviour instance of T that survives scene loads. The first access returns an
 * existing object of type T found in the scene, or creates a new GameObject carrying T and marks
 * it DontDestroyOnLoad while playing. After any instance is destroyed, a static flag makes
 * Instance return null.
 */
using UnityEngine;
using com.bribevex.SDK;

namespace com.bribevex.Common
{
    public class UnitySingletonPersistent<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T s_Instance;
        static object s_Lock = new object();
        /// <summary>
        /// Static fields are separate for each T, and nothing in this class resets the flag once it
        /// is set.
        /// </summary>
        static bool s_ApplicationIsQuitting = false;

        public static T Instance
        {
            get
            {
                if (s_ApplicationIsQuitting)
                {
                    LogManager.LogWarning("[Singleton] Instance '" + typeof(T) +
                                 "' already destroyed on application quit." +
                                 " Won't create again - returning null.");
                    return null;
                }

                lock (s_Lock)
                {
                    if (s_Instance != null)
                    {
                        return s_Instance;
                    }

                    s_Instance = (T)FindObjectOfType(typeof(T));
                    // When duplicates exist, the first one found is returned after logging.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        LogManager.LogError("[Singleton] Something went really wrong " +
                                       " - there should never be more than 1 singleton!" +
                                       " Reopening the scene might fix it.");
                        return s_Instance;
                    }

                    if (s_Instance != null)
                    {
                        return s_Instance;
                    }

                    GameObject singleton = new GameObject(StringUtils.LinkText("(singleton) ", TypeUtils.GetTypeNameWithoutNamespace(typeof(T))));
                    s_Instance = singleton.TouchComponent<T>();

                    // Whether or not singleton is a scene object or not,
                    // it should only be in one scene at a time.
                    if (Application.isPlaying)
                        DontDestroyOnLoad(singleton);
                }
                return s_Instance;
            }
        }

        protected virtual void OnDestroy()
        {
            // Runs for any destruction of this component, not only on quit, so every later
            // Instance call for this T returns null.
            s_ApplicationIsQuitting = true;
        }
    }
}
