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
            var canvas = GetComponentInParent<Canvas>();
            if (null == canvas)
            {
                LogManager.LogError("不在UI下，不能设置层级", name);
                return;
            }
            if (!canvas.isRootCanvas && !canvas.overrideSorting && null != canvas.rootCanvas)
            {
                canvas = canvas.rootCanvas;
            }
            foreach (var renderer in GetComponentsInChildren<Renderer>(true))
            {
                renderer.sortingLayerName = canvas.sortingLayerName;
                renderer.sortingOrder = canvas.sortingOrder + OrderInLayer;
            }
        }
    }
}
