/*
 * Base for element views that host a UIScrollViewContent list. OnRegister must run first to find
 * the content component. Subclasses then override the path, count, initialize and destroy hooks,
 * and call InitUIWrapContent. The remaining public methods forward straight to the content, so
 * calling them before OnRegister, or when no content was found, throws a NullReferenceException.
 * The exception is WaitForFinishInitializeElementAsync, which just ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.SDK.UI;
using IFix.Core;
using IFix;
using strange.extensions.mediation.impl;

namespace com.bribevex.Context.UI
{
/// <summary>
/// 构造函数初始化直接继承该类即可
/// 注意：Transform是ContentTransform不是ScrollTransform
/// </summary>
[System.Serializable]
public abstract class UIScrollElementView : UIElementView, IUIContentElementView
{
    protected UIScrollViewContent UIWrapContent;

    protected UIScrollElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
    {
    }

    public override void OnRegister()
    {
        // Passing true also searches inactive children.
        UIWrapContent = Transform.gameObject.GetComponentInChildren<UIScrollViewContent>(true);
    }

    /// <param name="setUpdateContentSize">可以动态修改contentsize大小 当显示内容会改变时采用该方法</param>
    /// <param name="isNeedDestroyWhenDespawn">UI是否回收时销毁</param>
    protected void InitUIWrapContent(System.Action setUpdateContentSize = null, bool isNeedDestroyWhenDespawn = false)
    {
        // The hooks are passed as method groups. ElementCount is read once, at this call.
        UIWrapContent.Init(GetElementPrefabResourcePath(), ElementCount(), OnInitializeElement, OnDestroyElement,
                setUpdateContentSize, null, isNeedDestroyWhenDespawn, null, false);
    }

    /// <summary>
    /// The cast succeeds only if the found content is a UISmartScrollViewContent; otherwise it
    /// throws an InvalidCastException.
    /// </summary>
    protected void AddUIWrapContent(int addDataCount = 1)
    {
        ((UISmartScrollViewContent)UIWrapContent).AddElements(addDataCount);
    }

    /// <summary>
    /// 重新生成需要设置ElementCount大于0
    /// </summary>
    public void Reset()
    {
        UIWrapContent.Reset();
    }

    /// <summary>
    /// Unless a subclass overrides these defaults, Init receives an empty path and a count of 0.
    /// </summary>
    public virtual string GetElementPrefabResourcePath()
    {
        return string.Empty;
    }

    public virtual int ElementCount()
    {
        return 0;
    }


    public virtual void OnInitializeElement(GameObject go, int dataIndex)
    {
    }

    public IEnumerator WaitForFinishInitializeElementAsync()
    {
        // Ends the coroutine at once when there is no content, instead of throwing.
        if(null == UIWrapContent) yield break;
        yield return UIWrapContent.WaitForSetUpdateRectElementAsync();
    }

    public virtual void OnDestroyElement(GameObject go, int elementIndex)
    {
    }


    /// <summary>
    /// 当销毁的时候走这个
    /// </summary>
    public void DestroyAll()
    {
        UIWrapContent.OnDestroyAllElements();
    }

    public void RefreshAll()
    {
        UIWrapContent.RefreshAll();
    }

    // 主动刷新加载某一格
    public void Refresh(int dataIndex)
    {
        UIWrapContent.Refresh(dataIndex);
    }

    // 可以获取父类的信息
    public UIContentElement GetByDataIndex(int dataIndex)
    {
        return UIWrapContent.GetByDataIndex(dataIndex);
    }

    public void SetScrollbarValue(float value, float changeTime = 0f)
    {
        UIWrapContent.SetScrollbarValue(value, changeTime);
    }

    public float GetScrollbarValue()
    {
        return UIWrapContent.GetScrollbarValue();
    }
}
}
