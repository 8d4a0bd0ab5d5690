/*
 * Finds the nearest RectTransform from the parent upward and takes the name of its sorting-layer
 * type. Child Canvases that override sorting get that layer, and so do all child Renderers,
 * inactive ones included. Canvases that don't override sorting keep theirs.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// UI换到别的Canvas后，把子节点里覆盖排序的Canvas和Renderer换到新Canvas的排序层
    /// </summary>
    public class AutoSetSortingLayerComponent : MonoBehaviour
    {
        public void AutoReset()
        {
            // GetComponentInParent starts at the parent itself. A missing parent or no
            // RectTransform above it logs an error and changes nothing.
            var parentRectTransform = null == transform.parent ? null : transform.parent.GetComponentInParent<RectTransform>();
            if (null == parentRectTransform)
            {
                LogManager.LogError("不在UI下，不能设置排序层", name);
                return;
            }
            string sortingLayerName = parentRectTransform.GetSortingLayerType().ToString();
            foreach (var canvas in GetComponentsInChildren<Canvas>(true))
            {
                if (canvas.overrideSorting)
                {
                    canvas.sortingLayerName = sortingLayerName;
                }
            }
            foreach (var renderer in GetComponentsInChildren<Renderer>(true))
            {
                renderer.sortingLayerName = sortingLayerName;
            }
        }
    }
}
