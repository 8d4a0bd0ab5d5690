/*
 * Puts every child renderer, inactive ones included, on the sorting layer of the nearest enclosing
 * RectTransform. Each renderer gets that RectTransform's order plus OrderInLayer, so models and
 * effects draw over that UI.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 让子节点的模型、特效显示在所在UI之上
    /// </summary>
    public class SetOrderInLayerComponent : MonoBehaviour
    {
        /// <summary> 比所在Canvas高的层级数 </summary>
        public int OrderInLayer = 1;

        public void AutoSet()
        {
            // GetComponentInParent also checks this object itself.
            var rectTransform = GetComponentInParent<RectTransform>();
            if (null == rectTransform)
            {
                LogManager.LogError("不在UI下，不能设置层级", name);
                return;
            }
            string sortingLayerName = rectTransform.GetSortingLayerType().ToString();
            // For example, a UI at order 5 with OrderInLayer 1 gives the renderers order 6.
            int sortingOrder = rectTransform.GetOrderInLayer() + OrderInLayer;
            foreach (var renderer in GetComponentsInChildren<Renderer>(true))
            {
                renderer.sortingLayerName = sortingLayerName;
                renderer.sortingOrder = sortingOrder;
            }
        }
    }
}
