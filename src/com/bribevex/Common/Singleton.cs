/*
 * Lazily creates one instance of T per closed type through ReflectionUtils.New, using a
 * double-checked lock so concurrent first accesses create only one.
 */
namespace com.bribevex.Common
{
    public class Singleton<T>
    {
        private static T s_Instance;

        private static object s_Lock = new object();

        public static T Instance
        {
            get
            {
                if (s_Instance != null)
                    return s_Instance;

                lock (s_Lock)
                {
                    if (s_Instance == null)
                        s_Instance = (T)ReflectionUtils.New(typeof(T));
                }

                return s_Instance;
            }
        }
    }
}
