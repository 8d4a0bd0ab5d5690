using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.bribevex.Common
{
    /// <summary>
    /// OnClick gets the clicked GameObject along with the pointer data, so one handler can tell
    /// which child was hit.
    /// </summary>
    public interface IAutoInjectUI
    {
        /// <summary> 获取Transform. </summary>
        Transform Transform { get; }

        /// <summary> 获取RectTransform. </summary>
        RectTransform RectTransform { get; }

        /// <summary> 响应点击回调. </summary>
        void OnClick(GameObject go, PointerEventData eventData);
    }
}
