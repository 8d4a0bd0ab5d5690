/*
 * Abstract base for element views. These are plain serializable objects, not components, and each
 * wraps a Transform. The constructor captures the transform, its RectTransform and a click
 * callback. OnRegister is an empty hook that subclasses override.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using IFix.Core;
using IFix;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.UI
{
[System.Serializable]
public abstract class UIElementView : IUIElementView
{


    /// <summary>
    /// transform
    /// </summary>
    public Transform Transform { get; private set; }

    /// <summary>
    /// RectTransform
    /// </summary>
    public RectTransform RectTransform { get; private set; }

    /// <summary>
    /// 点击回调函数
    /// </summary>
    public EventTriggerListener.PointerDelegate OnClickDelegate { get; private set; }

    /// <summary>
    /// 初始化函数，必须用构造函数
    /// </summary>
    /// <param name="elementViewTransform">UI本身transform</param>
    /// <param name="onClickDelegate">点击回调</param>
    protected UIElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate)
    {
        Transform = elementViewTransform;
        // GetComponent gives null when the transform has no RectTransform, so RectTransform can be
        // null for non-UI objects.
        RectTransform = elementViewTransform.GetComponent<RectTransform>();
        OnClickDelegate = onClickDelegate;
    }

    /// <summary>
    /// 当View的物体注册是添加的响应函数
    /// </summary>
    public virtual void OnRegister()
    {
    }

}
}
