using UnityEngine;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 非MonoBehaviour的UI元素视图，由 AutoUIInjectFactory 按 (Transform, 点击回调) 构造并注入
    /// </summary>
    public interface IUIElementView
    {
        /// <summary>
        /// Both members are getters only, so the element's transforms cannot be reassigned through
        /// this interface.
        /// </summary>
        Transform Transform { get; }

        RectTransform RectTransform { get; }

        void OnRegister();
    }
}
