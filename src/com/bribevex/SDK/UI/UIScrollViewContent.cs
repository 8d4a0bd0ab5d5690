/*
 * Base scroll content with one scroll axis, chosen by _arrangement, that converts a normalized
 * 0..1 value into a scroll position and back. SetScrollbarValue clamps the value and either sets
 * the assigned Scrollbar or, without one, moves Content directly, at once or through a DOTween
 * over changeTime; each time it moves something it raises ScrollRect.onValueChanged and calls
 * OnValueChanged. GetScrollbarValue reads the value back from the Scrollbar or from Content's
 * anchored position, and FucusCenter turns a horizontal distance into the value that centres it.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;

namespace com.bribevex.SDK.UI
{
    [DisallowMultipleComponent]
    public class UIScrollViewContent : UIContent
    {
        /// <summary>
        /// ScrollRect 布局方向
        /// </summary>
        protected enum Arrangement
        {
            Horizontal, //横.
            Vertical    //竖.
        }

        /// <summary>
        /// Selects the axis that SetScrollbarValue, GetScrollbarValue and subclasses work on.
        /// </summary>
        [SerializeField] protected Arrangement _arrangement;
        public                     ScrollRect  ScrollRect;

        /// <summary>
        /// 设置滚动条的值
        /// </summary>
        /// <returns>The scrollbar value.</returns>
        /// <param name="value">Value.</param>
        /// <param name="changeTime">Change time.</param>
        public void SetScrollbarValue(float value, float changeTime = 0f)
        {
            // Clamping comes before the null check, so a value outside 0..1 is pinned to the
            // nearest end.
            value = Mathf.Clamp(value, 0f, 1f);
            if (null == this.ScrollRect)
            {
                return;
            }

            switch (this._arrangement)
            {
                case Arrangement.Horizontal:
                {
                    if (null != this.ScrollRect.horizontalScrollbar)
                    {
                        // With a Scrollbar assigned, the value is applied at once and changeTime
                        // is not used; the change is then announced through the ScrollRect event
                        // and this class's own handler.
                        this.ScrollRect.horizontalScrollbar.value = value;
                        this.ScrollRect.onValueChanged.Invoke(new Vector2(value, 0f));
                        this.OnValueChanged(new Vector2(value, 0f));
                        break;
                    }
                    
                    // Without a Scrollbar, the tween starts from the value derived from Content's
                    // current position.
                    var scrollbarValue = this.GetScrollbarValue();
                    if (MathUtils.IsEqual(changeTime, 0f))
                    {
                        this.SetHorizontalScrollbarValue(value);
                    }
                    else
                    {
                        // The tween animates a captured local from the current value to the target
                        // and moves Content on every update.
                        DOTween.To(() => scrollbarValue, x => { scrollbarValue = x; }, value, changeTime)
                               .OnUpdate(() => { this.SetHorizontalScrollbarValue(scrollbarValue); });
                    }

                    break;
                }
                case Arrangement.Vertical:
                {
                    if (null != this.ScrollRect.verticalScrollbar)
                    {
                        this.ScrollRect.verticalScrollbar.value = value;
                        this.ScrollRect.onValueChanged.Invoke(new Vector2(0f, value));
                        this.OnValueChanged(new Vector2(0f, value));
                        break;
                    }
                    
                    var scrollbarValue = this.GetScrollbarValue();
                    if (MathUtils.IsEqual(changeTime, 0f))
                    {
                        this.SetVerticalScrollbarValue(value);
                    }
                    else
                    {
                        DOTween.To(() => scrollbarValue, x => { scrollbarValue = x; }, value, changeTime)
                               .OnUpdate(() => { this.SetVerticalScrollbarValue(scrollbarValue); });
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// 设置垂直滚动条
        /// </summary>
        /// <param name="value"></param>
        private void SetVerticalScrollbarValue(float value)
        {
            if (null == this.Content)
            {
                return;
            }

            // The inset from the top edge is minus value times the scrollable height, and the
            // height is kept; content no taller than the viewport has a scrollable height of 0, so
            // nothing moves. Example: content 1000, viewport 400 and value 0.5 give an inset of
            // -300.
            this.Content.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,
                                                              Math.Max(
                                                                  this.Content.rect.height -
                                                                  this.ScrollRect.viewport.rect.height,
                                                                  0f) * -value, this.Content.rect.height);
            this.ScrollRect.onValueChanged.Invoke(new Vector2(0f, value));
            this.OnValueChanged(new Vector2(0f, value));
        }

        /// <summary>
        /// 设置横向滚动条
        /// </summary>
        /// <param name="value"></param>
        private void SetHorizontalScrollbarValue(float value)
        {
            if (null == this.Content)
            {
                return;
            }

            // Horizontal counterpart using the left edge: value 1 shifts content left by its full
            // scrollable width.
            this.Content.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,
                                                              Math.Max(
                                                                  this.Content.rect.width -
                                                                  this.ScrollRect.viewport.rect.width,
                                                                  0f) * -value, this.Content.rect.width);
            this.ScrollRect.onValueChanged.Invoke(new Vector2(value, 0f));
            this.OnValueChanged(new Vector2(value, 0f));
        }

        /// <summary>
        /// 动态裁剪时回调
        /// </summary>
        /// <param name="vt2"></param>
        protected virtual void OnValueChanged(Vector2 vt2)
        {
            // Does nothing unless dynamic cutting is on.
            if (!this.IsDynamicCut)
            {
                return;
            }

            //清除元素的Mask组件
            foreach (var element in this.ActiveElements)
            {
                // Each active element needs a Mask somewhere among its children; elements without
                // one are logged and skipped.
                var elementMask = element.transform.GetComponentInChildren<Mask>();
                if (null == elementMask)
                {
                    LogManager.LogError(element.ToString(), "not mask component");
                    continue;
                }

                RectTransformHelper.SetElementMask(elementMask.gameObject, true);
            }
        }

        /// <summary>
        /// 获得滚轮位置
        /// </summary>
        /// <returns>The scrollbar value.</returns>
        public float GetScrollbarValue()
        {
            switch (this._arrangement)
            {
                case Arrangement.Horizontal:
                {
                    if (null != this.ScrollRect.horizontalScrollbar)
                    {
                        return this.ScrollRect.horizontalScrollbar.value;
                    }

                    //scrollbar为空时，自己计算比例
                    if (this.Content.rect.width <= this.ScrollRect.viewport.rect.width)
                    {
                        return 0f;
                    }

                    // Content shifted left has a negative x, so x is negated. Example: x -400 with
                    // content 2000 and viewport 400 gives 0.25.
                    return Mathf.Clamp(
                            -this.Content.anchoredPosition.x /
                            (this.Content.rect.width - this.ScrollRect.viewport.rect.width),
                            0f, 1f);
                }
                case Arrangement.Vertical:
                {
                    if (null != this.ScrollRect.verticalScrollbar)
                    {
                        return this.ScrollRect.verticalScrollbar.value;
                    }
                    else
                    {
                        if (this.Content.rect.height <= this.ScrollRect.viewport.rect.height)
                        {
                            return 0f;
                        }

                        // The vertical position uses anchored y without negation, clamped to 0..1.
                        return Mathf.Clamp(
                                this.Content.anchoredPosition.y /
                                (this.Content.rect.height - this.ScrollRect.viewport.rect.height),
                                0f, 1f);
                    }
                }
            }

            return 0f;
        }

        /// <summary>
        /// 聚焦到某宽度,支持多层级
        /// </summary>
        public void FucusCenter(float focusWidth)
        {
            // Widths are used whatever the arrangement.
            float maxscrollbarValue;
            // Content narrower than the viewport cannot scroll, so the value is 0.
            if (this.Content.rect.width < this.ScrollRect.viewport.rect.width)
            {
                maxscrollbarValue = 0;
            }
            else if (this.Content.rect.width - focusWidth < this.ScrollRect.viewport.rect.width * 0.5f)
            {
                // When less than half a viewport remains after focusWidth, the value goes to the
                // end, 1.
                maxscrollbarValue = 1f;
            }
            else
            {
                // Otherwise the value places focusWidth at the viewport centre. Example: content
                // 2000, viewport 400 and focusWidth 1000 give (1000 - 200) / 1600 = 0.5.
                maxscrollbarValue = MathUtils.MinMax(MathUtils.SafeDivideFloat(
                        focusWidth - this.ScrollRect.viewport.rect.width * 0.5f,
                        this.Content.rect.width - this.ScrollRect.viewport.rect.width), 0, 1f);
            }

            this.SetScrollbarValue(maxscrollbarValue, 0f);
        }
    }
}
