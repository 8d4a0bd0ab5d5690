/*
 * Puts baked lightmap assignments back onto the renderers inside an instantiated prefab. Each
 * PrefabBakedLightmapData entry pairs an internal child-index path with a lightmap index and a
 * scale-offset. SetLightmapData walks the serialized list, resolves each path under the instance
 * with TransformHelper.FindByInternalChildIndexPath, and writes the two values onto that child's
 * Renderer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.SDK
{
    [System.Serializable]
    public struct PrefabBakedLightmapData
    {
        [SerializeField]
        public string InternalPath;
        [SerializeField]
        public int LightmapIndex;
        [SerializeField]
        public Vector4 LightmapScaleOffset;

        /// <summary>
        /// Struct setter: it assigns the receiver's fields and returns a copy, so callers should
        /// keep the returned value.
        /// </summary>
        public PrefabBakedLightmapData Set(string internalPath, int lightmapIndex, Vector4 lightmapScaleOffset)
        {
            InternalPath = internalPath;
            LightmapIndex = lightmapIndex;
            LightmapScaleOffset = lightmapScaleOffset;
            return this;
        }
    }

    [System.Serializable]
    public class PrefabLightmapData
    {
        [SerializeField]
        private List<PrefabBakedLightmapData> _bakedLightmapDatas = new List<PrefabBakedLightmapData>();

        public void SetLightmapData(GameObject instance)
        {
            if (null == instance)
            {
                com.bribevex.Common.LogManager.LogError("Can't set lightmap data");
                return;
            }

            // Entries are handled one at a time. A missing child or a missing Renderer logs an
            // error and skips only that entry, and the remaining entries are still applied.
            for (int i = 0; i < _bakedLightmapDatas.Count; i++)
            {
                Transform childCandidate = TransformHelper.FindByInternalChildIndexPath(instance.transform, _bakedLightmapDatas[i].InternalPath);

                if (null == childCandidate)
                {
                    com.bribevex.Common.LogManager.LogError("Can't get child ", _bakedLightmapDatas[i].InternalPath, " of ", instance.name);
                    continue;
                }

                Renderer childRenderer = childCandidate.transform.GetComponent<Renderer>();

                if (null == childRenderer)
                {
                    com.bribevex.Common.LogManager.LogError(childCandidate.name, " doesn't have a renderer component");
                    continue;
                }

                // Renderer.lightmapIndex selects an entry in LightmapSettings.lightmaps, so the
                // index refers to whatever lightmap array is installed at that time.
                childRenderer.lightmapIndex = _bakedLightmapDatas[i].LightmapIndex;
                childRenderer.lightmapScaleOffset = _bakedLightmapDatas[i].LightmapScaleOffset;
            }
        }
    }
}
