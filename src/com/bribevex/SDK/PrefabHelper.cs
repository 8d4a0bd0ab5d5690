/*
 * A component that only stores a ulong Guid and a resource path string on its GameObject.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
    public class PrefabHelper : MonoBehaviour
    {
        public ulong Guid;
        public string ResourcePath;
    }
}
