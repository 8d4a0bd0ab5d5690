/*
 * Extends the grid scroll view so each element is a toggle. Created elements are wrapped as
 * UIToggleContentElement and kept in ActiveElements sorted by data index. A click reports the
 * element's data index and toggle state to the callback set in Init, which must be set before any
 * element is clicked. SetToggle changes toggle states on the live elements only, selecting
 * exclusively or per index.
 */
using System;
using System.Collections;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    [DisallowMultipleComponent]
    public class UIToggleScrollViewContent : UISmartScrollViewContent
    {
        public bool IsSingleToggle;
        public bool SingleIsCanAllNoSelect;

        Action<int, bool> _setElementToggle { get; set; }

        public int SingleSelectedIndex = -1;
        
        public void Init(bool isSingleToggle, Action<int, bool> onSetElementToggle, int singleSelectedIndex = -1, bool singleIsCanAllNoSelect = false)
        {
            IsSingleToggle = isSingleToggle;
            _setElementToggle = onSetElementToggle;
            SingleIsCanAllNoSelect = singleIsCanAllNoSelect;
            SingleSelectedIndex = singleSelectedIndex;
        }

        /// <summary>
        /// If AddChildAsync yields no object, an error is logged and nothing is tracked.
        /// </summary>
        protected override IEnumerator CreateElementAsync(int dataIndex, Action<UIContentElement> completeAction = null)
        {
            GameObject child = null;
            yield return AddChildAsync(Content, go => { child = go; });

            if (null == child)
            {
                LogManager.LogError("添加元素失败");
                yield break;
            }

            UIToggleContentElement element = AutoInjectUI.TouchAutoInjectUI<UIToggleContentElement>(child);

            element.WrapContent = this;
            element.DataIndex = dataIndex;

            element.ClickToggle.OnClickDelegate = (go, data) =>
            {
                // DataIndex and isOn are read at click time, so the callback receives the
                // element's current values.
                _setElementToggle.Invoke(element.DataIndex, element.Toggle.isOn);
            };

            // Sorted insertion from the back. With indices [3, 4, 6], a new 5 steps past 6 and
            // lands at position 2, giving [3, 4, 5, 6]. Ascending additions append without any
            // shifting.
            int insertIndex = ActiveElements.Count;
            while (insertIndex > 0 && ActiveElements[insertIndex - 1].DataIndex > element.DataIndex)
            {
                --insertIndex;
            }
            ActiveElements.Insert(insertIndex, element);
            completeAction?.Invoke(element);
        }

        /// <summary>
        /// Out-of-range indices are ignored. The click delegate is cleared before the base deletion
        /// so the detached element stops forwarding clicks. A missing Toggle is logged, but the
        /// deletion still happens.
        /// </summary>
        protected override void DeleteElement(int elementIndex)
        {
            if (elementIndex < 0 || elementIndex >= ActiveElements.Count)
            {
                return;
            }

            UIToggleContentElement uiToggleContentElement = ActiveElements[elementIndex] as UIToggleContentElement;

            if (null != uiToggleContentElement && null != uiToggleContentElement.Toggle)
            {
                uiToggleContentElement.ClickToggle.OnClickDelegate = null;
            }
            else
            {
                LogManager.LogError(ToString(), "没有找到Toggle组件");
            }

            base.DeleteElement(elementIndex);
        }

        /// <summary>
        /// In single mode, every active element is set on only when its index equals dataIndex, and
        /// isToggle is ignored. Otherwise only the matching element takes isToggle. Elements
        /// created later are not updated here.
        /// </summary>
        public void SetToggle(int dataIndex, bool isToggle)
        {
            foreach (UIContentElement element in ActiveElements)
            {
                UIToggleContentElement uiToggleContentElement = element as UIToggleContentElement;

                if (null == uiToggleContentElement)
                {
                    continue;
                }

                if (IsSingleToggle)
                {
                    uiToggleContentElement.Toggle.isOn = dataIndex == uiToggleContentElement.DataIndex;
                }
                else if (dataIndex == uiToggleContentElement.DataIndex)
                {
                    uiToggleContentElement.Toggle.isOn = isToggle;
                }
            }
        }
    }

    [DisallowMultipleComponent]
    public class UIToggleContentElement : UIContentElement
    {
        [AutoUIInject]
        public Toggle Toggle;

        [AutoUIInject("Toggle/Background")]
        public EventTriggerListener ClickToggle;
    }
}
