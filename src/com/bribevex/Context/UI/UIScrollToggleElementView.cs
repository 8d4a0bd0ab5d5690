/*
 * Adds selection state to a scrolling element list. In single mode the state is held by the
 * UIToggleScrollViewContent as SingleSelectedIndex; in multi mode it is held here in
 * MultiSelected. Subclasses call Init, which stores the callbacks, seeds MultiSelected, sets up
 * the toggle content with OnSetElementToggle as its callback, builds the list and fires the change
 * callback once. A toggle request passes a range check and an optional veto in OnSetElementToggle
 * before SetElementToggle updates the state and the content. OnGetElementToggle reads the state
 * back.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Context.UI
{
    using Context;
    using SDK.UI;
    using UnityEngine;

    [Serializable]
    public abstract class UIScrollToggleElementView : UIScrollElementView
    {
        /// <summary>
        /// 使用时IsSingleToggle必须为false
        /// </summary>
        public HashSet<int> MultiSelected;
        private Action                       _onSelectedChanged;
        /// <summary>
        /// Veto hook called with the data index and requested toggle state; returning false drops
        /// the request.
        /// </summary>
        private Func<int, bool, bool>        _surePreFunc;
        /// <summary>
        /// Multi-mode cap. With the default 0, nothing can ever be added, since Count &gt;= 0
        /// always holds, so multi selection needs a positive value from Init.
        /// </summary>
        private int                          _maxMultiToggleCount = 0;

        public int SingleSelectedIndex
        {
            get { return UIToggleWrapContent.SingleSelectedIndex; }
        }

        public UIToggleScrollViewContent UIToggleWrapContent
        {
            // The as cast yields null when the base content is not a UIToggleScrollViewContent,
            // and every member that reads this property then fails.
            get { return UIWrapContent as UIToggleScrollViewContent; }
        }

        protected UIScrollToggleElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }
        
        protected void Init(Action onSelectedChanged = null
            , bool isSingleToggle = true
            , int defaultSingleSelectedIndex = -1
            , bool singleIsCanAllNoSelect = false
            , Func<int, bool, bool> surePreFunc = null
            , int maxMultiToggleCount = 0
            , List<int> dataIndexs = null,
            bool isNeedDestroyWhenDespawn=false)
        {
            _onSelectedChanged = onSelectedChanged;
            _maxMultiToggleCount = maxMultiToggleCount;
            _surePreFunc = surePreFunc;
            // In single mode MultiSelected is null, so code must check IsSingleToggle before
            // touching it.
            if (isSingleToggle)
            {
                MultiSelected = null;
            }
            else
            {
                MultiSelected = new HashSet<int>();
                if (dataIndexs != null)
                {
                    // Duplicate preset indexes collapse in the set, and presets are not checked
                    // against the cap or ElementCount.
                    for (int i = 0; i < dataIndexs.Count; i++)
                    {
                        MultiSelected.Add(dataIndexs[i]);
                    }
                }
            }

            // The toggle content gets its mode and callback before InitUIWrapContent builds the
            // list.
            UIToggleWrapContent.Init(isSingleToggle, OnSetElementToggle
                , defaultSingleSelectedIndex
                , singleIsCanAllNoSelect);
            InitUIWrapContent(isNeedDestroyWhenDespawn: isNeedDestroyWhenDespawn);
            // Fires once after setup so listeners can read the initial selection.
            if (null != _onSelectedChanged)
                _onSelectedChanged();
        }

        protected void OnSetElementToggle(int dataIndex, bool isToggle)
        {
            // Out-of-range indexes, including -1, are dropped before the veto is consulted.
            if (dataIndex < 0 || dataIndex >= ElementCount())
                return;
            if (null != _surePreFunc && !_surePreFunc(dataIndex, isToggle))
                return;
            SetElementToggle(dataIndex, isToggle);
        }

        protected void SetElementToggle(int dataIndex, bool isToggle)
        {
            if (UIToggleWrapContent.IsSingleToggle)
            {
                // Example: for index 3 with isToggle false, SingleSelectedIndex becomes 3. With
                // isToggle true, the request is ignored unless SingleIsCanAllNoSelect is set, and
                // then the index becomes -1.
                if (isToggle && !UIToggleWrapContent.SingleIsCanAllNoSelect)
                    return;
                UIToggleWrapContent.SingleSelectedIndex = isToggle ? -1 : dataIndex;
                if (null != _onSelectedChanged)
                    _onSelectedChanged();
                // The callback runs before the content's toggle is updated, and with nothing
                // selected SetToggle receives -1.
                UIToggleWrapContent.SetToggle(UIToggleWrapContent.SingleSelectedIndex, true);
            }
            else
            {
                // Example with cap 2 and {1,4} selected: a request for 7 is refused, while a
                // request for 4 removes it, so deselecting still works at the cap.
                if (MultiSelected.Count >= _maxMultiToggleCount && !MultiSelected.Contains(dataIndex))
                    return;
                if (!MultiSelected.Contains(dataIndex))
                {
                    // The content toggle and the set both change before the callback runs, so
                    // listeners see the new selection.
                    UIToggleWrapContent.SetToggle(dataIndex, true);
                    MultiSelected.Add(dataIndex);
                    if (null != _onSelectedChanged)
                        _onSelectedChanged();
                }
                else
                {
                    UIToggleWrapContent.SetToggle(dataIndex, false);
                    MultiSelected.Remove(dataIndex);
                    if (null != _onSelectedChanged)
                        _onSelectedChanged();
                }
            }
        }

        protected bool OnGetElementToggle(int dataIndex)
        {
            if (dataIndex < 0 || dataIndex >= ElementCount())
                return false;
            if (UIToggleWrapContent.IsSingleToggle)
            {
                // With SingleSelectedIndex at -1, no index matches, so every element reads as
                // unselected.
                return dataIndex == UIToggleWrapContent.SingleSelectedIndex;
            }

            return MultiSelected.Contains(dataIndex);
        }
    }
}
