/*
 * Helpers for converting screen points to GUI space and for drawing a model above the UI that
 * holds it.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    public static class UIUtils
    {
        /// <summary>
        /// 屏幕坐标（左下为原点）转GUI坐标（左上为原点）
        /// </summary>
        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint)
        {
            // Flips y against the screen height: on a 1280-pixel-high screen, y 100 becomes 1180.
            return new Vector2(screenPoint.x, UnityEngine.Screen.height - screenPoint.y);
        }

        /// <summary>
        /// 让挂在UI下的模型显示在这个UI之上
        /// </summary>
        public static void MakeModelTopOfUI(Transform modelTransform)
        {
            // The search starts at the parent, which skips any RectTransform on the model itself,
            // so the model takes the layer of the UI it sits in.
            var parentRectTransform = null == modelTransform || null == modelTransform.parent
                ? null
                : modelTransform.parent.GetComponentInParent<RectTransform>();
            if (null == parentRectTransform)
            {
                LogManager.LogError("模型不在UI下", modelTransform);
                return;
            }
            // Sets an absolute order of 1, not an offset from the parent UI's order, and includes
            // inactive renderers.
            modelTransform.gameObject.TouchComponent<SortingLayerComponent>()
                .SetSortingLayer(false, parentRectTransform.GetSortingLayerType(), 1, 0, true);
        }

        /// <summary>
        /// 模型回到默认排序层
        /// </summary>
        public static void StopMakeModelTopOfUI(Transform modelTransform)
        {
            if (null == modelTransform)
            {
                return;
            }
            // Puts every child renderer, inactive ones too, back on the Default layer at order 0.
            modelTransform.gameObject.TouchComponent<SortingLayerComponent>()
                .SetSortingLayer(false, SortingLayerType.Default, 0, 0, true);
        }
    }
}
