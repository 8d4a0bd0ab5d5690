/*
 * Applies one sorting layer and order either to a Canvas on this object or to the child renderers,
 * as the isUI flag chooses.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 设置自己的排序层：UI用自己的Canvas（覆盖排序），模型和特效设置所有Renderer
    /// </summary>
    public class SortingLayerComponent : MonoBehaviour
    {
        public void SetSortingLayer(bool isUI, SortingLayerType sortingLayerType, int orderInLayer = 0,
            int orderDistance = 0, bool isIncludeInactive = false)
        {
            string sortingLayerName = sortingLayerType.ToString();
            // The two offsets are summed: orderInLayer 3 with orderDistance 2 gives order 5.
            int sortingOrder = orderInLayer + orderDistance;
            if (isUI)
            {
                var canvas = gameObject.TouchComponent<Canvas>();
                // overrideSorting makes this Canvas use its own layer and order instead of its
                // parent's. The early return below leaves the renderers untouched in the UI case.
                canvas.overrideSorting = true;
                canvas.sortingLayerName = sortingLayerName;
                canvas.sortingOrder = sortingOrder;
                return;
            }
            // The include-inactive flag defaults to false, so renderers on inactive children keep
            // their old layer unless the caller asks for them.
            foreach (var renderer in GetComponentsInChildren<Renderer>(isIncludeInactive))
            {
                renderer.sortingLayerName = sortingLayerName;
                renderer.sortingOrder = sortingOrder;
            }
        }
    }
}
