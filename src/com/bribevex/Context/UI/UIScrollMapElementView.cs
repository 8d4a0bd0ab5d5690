/*
 * Same element-view pattern as UIScrollElementView, built on a UIMapScrollViewContent that scrolls
 * in two dimensions. It also passes GetElementIndexFunc to the content and exposes the ScrollRect
 * value-changed event. OnRegister must run before the other methods, which dereference
 * UIMapWrapContent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using IFix.Core;
using IFix;

using com.bribevex.SDK.UI;

namespace com.bribevex.Context.UI
{
public class UIScrollMapElementView : UIElementView, IUIContentElementView
{
	public UIMapScrollViewContent UIMapWrapContent ;

	protected UIScrollMapElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
	{
	}

	public override void OnRegister()
	{
		// Without the includeInactive argument, only active children are searched.
		UIMapWrapContent = Transform.gameObject.GetComponentInChildren<UIMapScrollViewContent>();
	}

	protected void InitUIWrapContent(System.Action setUpdateContentSize = null)
	{
		// Destroy-on-despawn is fixed to false here, unlike the scroll base class, where callers
		// can choose it.
		UIMapWrapContent.Init(
			GetElementPrefabResourcePath(),
			ElementCount(),
			OnInitializeElement,
			OnDestroyElement,
			setUpdateContentSize,
			GetElementIndexFunc,
			false,
			null,
			false
			);
	}
		
	protected void OnValueChangedAddListener(UnityAction<Vector2> onValueChanged)
	{
		// Each call adds one more listener, and nothing here removes listeners.
		UIMapWrapContent.ScrollRect.onValueChanged.AddListener(onValueChanged);
	}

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

	/// <summary>
	/// 需要当等待所有元素初始化后做某些事使用，(元素的初始化必须调用UIWrapContent.SetUpdateRectElement(go);)
	/// </summary>
	/// <returns>The finish initialize element async.</returns>
	public IEnumerator WaitForFinishInitializeElementAsync()
	{
		if(null == UIMapWrapContent)
			yield break;
		yield return UIMapWrapContent.WaitForSetUpdateRectElementAsync();
	}

	public virtual void OnDestroyElement(GameObject go, int dataIndex)
	{
	}

	/// <summary>
	/// By default every dataIndex maps to 0.
	/// </summary>
	public virtual int GetElementIndexFunc(int dataIndex)
	{
		return 0;
	}

	/// <summary>
	/// Takes a Vector2, one value per scroll axis.
	/// </summary>
	public void SetScrollbarValue(Vector2 value, float changeTime = 0f)
	{
		UIMapWrapContent.SetScrollbarValue(value, changeTime);
	}

	public Vector2 GetScrollbarValue()
	{
		return UIMapWrapContent.GetScrollbarValue();
	}
}
}
