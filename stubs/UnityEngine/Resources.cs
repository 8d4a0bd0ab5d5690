// Stand-in for Unity's UnityEngine.Resources: reads the repo's src/Resources folder; missing prefabs and media become blank placeholders (headless engine for .NET; not Unity's code).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// A missing asset requested as Object or GameObject comes back here as a blank placeholder
    /// GameObject, whereas Unity's Resources.Load returns null when no asset exists at the path.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        private static string s_Root;

        internal static string RootPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("RESOURCES_PATH");
                if (!string.IsNullOrEmpty(env))
                {
                    return env;
                }
                if (s_Root == null)
                {
                    s_Root = FindRoot();
                }
                return s_Root;
            }
        }

        private static string FindRoot()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "src", "Resources");
                if (Directory.Exists(candidate))
                {
                    return candidate;
                }
            }
            return Path.Combine(AppContext.BaseDirectory, "Resources");
        }

        private static string ResolveDir(string relative)
        {
            string current = RootPath;
            foreach (string part in relative.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string exact = Path.Combine(current, part);
                if (Directory.Exists(exact))
                {
                    current = exact;
                    continue;
                }
                if (!Directory.Exists(current))
                {
                    return null;
                }
                string match = null;
                foreach (string dir in Directory.GetDirectories(current))
                {
                    if (string.Equals(Path.GetFileName(dir), part, StringComparison.OrdinalIgnoreCase))
                    {
                        match = dir;
                        break;
                    }
                }
                if (match == null)
                {
                    return null;
                }
                current = match;
            }
            return current;
        }

        private static string FindFile(string path)
        {
            string normalized = path.Replace('\\', '/').TrimEnd('/');
            int slash = normalized.LastIndexOf('/');
            string dir = ResolveDir(slash < 0 ? "" : normalized.Substring(0, slash));
            string name = normalized.Substring(slash + 1);
            if (dir == null || name.Length == 0 || !Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir))
            {
                string fileName = Path.GetFileName(file);
                if (fileName.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (string.Equals(fileName, name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileNameWithoutExtension(fileName), name, StringComparison.OrdinalIgnoreCase))
                {
                    return file;
                }
            }
            return null;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            string key = systemTypeInstance.FullName + "|" + path.Replace('\\', '/').ToLowerInvariant();
            lock (s_Cache)
            {
                Object cached;
                if (s_Cache.TryGetValue(key, out cached) && Object.IsAlive(cached))
                {
                    return cached;
                }
                Object asset = Create(path, systemTypeInstance);
                if (!ReferenceEquals(asset, null))
                {
                    s_Cache[key] = asset;
                }
                return asset;
            }
        }

        private static Object Create(string path, Type type)
        {
            string name = Path.GetFileName(path.TrimEnd('/'));
            string prefabFile = FindFile(path.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase) ? path : path + ".prefab");
            if (prefabFile != null && (type == typeof(Object) || type == typeof(GameObject)))
            {
                return PrefabFile.Load(prefabFile, Path.GetFileNameWithoutExtension(name));
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string file = FindFile(path);
                if (file != null)
                {
                    return new TextAsset(name, File.ReadAllBytes(file));
                }
                if (type == typeof(TextAsset))
                {
                    return null;
                }
            }
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                return GameObject.CreatePlaceholder(name, null);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = (GameObject)Load(path, typeof(GameObject));
                return prefab.GetComponent(type);
            }
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }
            // Any other concrete type with a parameterless constructor gets a fresh blank instance
            // named after the last path part, where Unity would return null for a missing asset.
            Object blank = (Object)Activator.CreateInstance(type);
            blank.name = name;
            return blank;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] result = new T[all.Length];
            Array.Copy(all, result, all.Length);
            return result;
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> result = new List<Object>();
            string dir = ResolveDir(path ?? "");
            if (dir != null)
            {
                foreach (string file in Directory.GetFiles(dir))
                {
                    if (!file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
                    {
                        Object asset = Load(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(file), systemTypeInstance);
                        if (asset != null)
                        {
                            result.Add(asset);
                        }
                    }
                }
            }
            else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && FindFile(path) != null)
            {
                result.Add(Load(path, typeof(TextAsset)));
            }
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            LoadRequest request = new LoadRequest();
            EngineLoop.Post(() => request.Finish(Load(path, type)));
            return request;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            LoadRequest request = new LoadRequest();
            // Unity unloads assets that nothing references any more; this stub unloads nothing
            // itself and only drops cache entries whose objects are no longer alive, forces a
            // garbage collection and completes the request.
            EngineLoop.Post(() =>
            {
                lock (s_Cache)
                {
                    List<string> dead = new List<string>();
                    foreach (KeyValuePair<string, Object> pair in s_Cache)
                    {
                        if (!Object.IsAlive(pair.Value))
                        {
                            dead.Add(pair.Key);
                        }
                    }
                    foreach (string key in dead)
                    {
                        s_Cache.Remove(key);
                    }
                }
                GC.Collect();
                request.Finish(null);
            });
            return request;
        }

        private sealed class LoadRequest : ResourceRequest
        {
            internal void Finish(Object asset)
            {
                m_Asset = asset;
                Complete();
            }
        }
    }
}
