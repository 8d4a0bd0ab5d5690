/*
 * Wraps a UIMultiSmartScrollViewContent found under the element's transform as a scrolling list.
 * The list's prefab path, element count, per-element init and destroy callbacks and index mapping
 * come from virtual methods that subclasses override. OnRegister must run first, because the list
 * methods dereference UiMultiWrapContent and only WaitForFinishInitializeElementAsync checks it
 * for null. A subclass calls InitUIWrapContent to build the list, then AddUIWrapContent, Refresh
 * or RefreshAll as its data changes.
 */
using System.Collections;
using UnityEngine;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.UI
{
    public class UIScrollMultiElementView : UIElementView, IUIContentElementView
    {
        public UIMultiSmartScrollViewContent UiMultiWrapContent;

        protected UIScrollMultiElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }

        public override void OnRegister()
        {
            // Passing true includes inactive children, so the content is found even while its
            // object is disabled.
            UiMultiWrapContent = Transform.gameObject.GetComponentInChildren<UIMultiSmartScrollViewContent>(true);
        }
        
        protected void InitUIWrapContent(System.Action setUpdateContentSize = null, bool isReinit = false)
        {
            // ElementCount() is evaluated once and passed as a number, so data added later needs
            // AddUIWrapContent or another Init call.
            UiMultiWrapContent.Init(GetElementPrefabResourcePath(), ElementCount(),OnInitializeElement,OnDestroyElement, setUpdateContentSizeAction:setUpdateContentSize, GetElementIndexFunc, false,isReinit:isReinit);
        }

        protected void AddUIWrapContent(int addDataCount = 1)
        {
            UiMultiWrapContent.AddElements(addDataCount);
        }


        public void Reset()
        {
            UiMultiWrapContent.Reset();
        }

        /// <summary>
        /// The defaults (empty path, zero count, index 0, no-op callbacks) describe an empty list
        /// until a subclass overrides them.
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
            // Ends at once if OnRegister found no content; otherwise it yields until the content's
            // own wait finishes.
            if (null != UiMultiWrapContent)
                yield return UiMultiWrapContent.WaitForSetUpdateRectElementAsync();
        }
        
        public virtual void OnDestroyElement(GameObject go, int dataIndex)
        {
        }


        /// <summary>
        /// Handed to the content as its index callback; the default returns 0 for every data index.
        /// </summary>
        public virtual int GetElementIndexFunc(int dataIndex)
        {
            return 0;
        }

        public void RefreshAll()
        {
            UiMultiWrapContent.RefreshAll();
        }

        public void Refresh(int dataIndex)
        {
            UiMultiWrapContent.Refresh(dataIndex);
        }

        public UIContentElement GetByDataIndex(int dataIndex)
        {
            return UiMultiWrapContent.GetByDataIndex(dataIndex);
        }

        public void SetScrollbarValue(float value, float changeTime = 0f)
        {
            UiMultiWrapContent.SetScrollbarValue(value, changeTime);
        }

        public float GetScrollbarValue()
        {
            return UiMultiWrapContent.GetScrollbarValue();
        }
    }
}
