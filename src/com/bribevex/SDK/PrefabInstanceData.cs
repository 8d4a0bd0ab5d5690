/*
 * Records one prefab instance: its child-index hierarchy path, the prefab path under Resources,
 * and a snapshot of its transform taken once, at construction.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
    [System.Serializable]
    public class PrefabInstanceData
    {
        /// <summary>
        /// child index path递归拼接的完整path
        /// </summary>
        public string InstanceHierarchyPath;
        /// <summary>
        /// Resource下的prefab path
        /// </summary>
        public string PrefabResourcePath;
        public TransformHelper.TransformData TransformData;

        /// <summary>
        /// go must be non-null, because its transform is read straight away through
        /// TransformData.Save.
        /// </summary>
        public PrefabInstanceData(GameObject go, string instanceHierarchyPath, string prefabResourcePath)
        {
            InstanceHierarchyPath = instanceHierarchyPath;
            PrefabResourcePath = prefabResourcePath;
            TransformData = new TransformHelper.TransformData().Save(go.transform);
        }
    }
}
