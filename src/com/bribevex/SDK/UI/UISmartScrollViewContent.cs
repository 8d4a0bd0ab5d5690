/*
 * Lays elements out on a grid by data index and keeps alive only those in the visible lines plus a
 * cache margin. Each scroll change turns the content offset into a line index. That index is
 * stored in _currentScrollPerLineIndex and sets an inclusive data-index window. Elements outside
 * the window are removed, and missing ones inside it are created by coroutines, all at once or
 * staggered. The class also sizes the content, centres lists too short to scroll, and turns an
 * element or line into a normalized scroll value.
 */
using com.bribevex.Common;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    [DisallowMultipleComponent]
    public class UISmartScrollViewContent : UIScrollViewContent
    {
        /// <summary>
        /// 每个InitializableScrollRectElement的宽
        /// </summary>
        [SerializeField] float _cellWidth = 200;

        /// <summary>
        /// 每个InitializableScrollRectElement的高
        /// </summary>
        [SerializeField] float _cellHeight = 200;

        /// <summary>
        /// 每行/列的元素个数
        /// </summary>
        [Range(1, 50)] [SerializeField] protected int _maxPerLine = 1;

        /// <summary>
        /// 每个InitializableScrollRectElement元素的宽度间距
        /// </summary>
        [SerializeField] float _cellWidthSpace = 0f;
        /// <summary>
        /// 每个InitializableScrollRectElement元素的高度间距
        /// </summary>
        [SerializeField] float _cellHeightSpace = 0f;
        /// <summary>
        /// 元素列/行的边距
        /// </summary>
        [SerializeField] float _cellSideWidthSpace = 0f;
        /// <summary>
        /// 元素行的边距
        /// </summary>
        [SerializeField] float _cellSideHeightSpace = 0f;

        /// <summary>
        /// 可视区域内元素个数，未考虑元素间距
        /// </summary>
        [Range(0, 30)] [SerializeField] public int _viewCount = 5;

        /// <summary>
        /// 可视区，上下缓冲的行数，默认2行
        /// </summary>
        [Range(0, 10)] [SerializeField] int _cacheViewCount = 2;

        /// <summary>
        /// -1 means no window has been computed yet. WaitForSetUpdateRectElementAsync waits for it
        /// to become non-negative, and OnValueChanged compares against it to skip a refresh when
        /// the line has not changed.
        /// </summary>
        protected int _currentScrollPerLineIndex = -1;

        public override void Init(string elementPrefabResourcePath, int dataCount, Action<GameObject, int> onInitializeElementAction, Action<GameObject, int> onDestroyElementAction = null, Action setUpdateContentSizeAction = null, Func<int, int> getElementIndexSignal = null, bool isNeedDestroyWhenDespawn = false, System.Func<int, Vector3> getElementLocalPositionFunc = null, bool isReinit = false)
        {
            // Clearing first keeps a repeated Init from stacking OnValueChanged handlers. It also
            // drops any other listener on this ScrollRect event.
            ScrollRect.onValueChanged.RemoveAllListeners();
            ScrollRect.onValueChanged.AddListener(OnValueChanged);
            base.Init(elementPrefabResourcePath, dataCount, onInitializeElementAction, onDestroyElementAction, setUpdateContentSizeAction, getElementIndexSignal, isNeedDestroyWhenDespawn, getElementLocalPositionFunc, isReinit);
        }

        public override void AddElements(int addDataCount = 1)
        {
            // Example: DataCount 10 with 3 added becomes 13, and the loop creates indices 10, 11
            // and 12 whatever the current visible window is.
            DataCount += addDataCount;
            base.AddElements(addDataCount);

            for (int elementIndex = DataCount - addDataCount; elementIndex < DataCount; ++elementIndex)
            {
                ContextEntranceUtils.StaticStartCoroutine(CreateElementAsync(elementIndex));
            }
        }

        /// <summary>
        /// Horizontal fills each column top-down with _maxPerLine cells, and Vertical fills each
        /// row left to right. Example, Vertical with 3 per line, 200x200 cells, spacing 10 and no
        /// side margins: index 7 is column 1 and row 2, giving (210, -420). The y value grows
        /// downward as a negative number.
        /// </summary>
        public override Vector3 GetLocalPositionByDataIndex(int dataIndex)
        {
            float x = 0;
            float y = 0;

            switch (_arrangement)
            {
                case Arrangement.Horizontal:
                    x = _cellSideWidthSpace + (dataIndex / _maxPerLine * (_cellWidth + _cellWidthSpace));
                    y = -_cellSideHeightSpace - ((dataIndex % _maxPerLine) * (_cellHeight + _cellHeightSpace));
                    break;
                case Arrangement.Vertical:
                    x = _cellSideWidthSpace + ((dataIndex % _maxPerLine) * (_cellWidth + _cellWidthSpace));
                    y = -_cellSideHeightSpace - (dataIndex / _maxPerLine * (_cellHeight + _cellHeightSpace));
                    break;
            }

            return new Vector3(x, y, 0);
        }

        /// <summary>
        /// Offsets the ScrollRect's own RectTransform so a list shorter than the view sits in the
        /// middle. Vertical example: width 800, cells 200, spacing 10, 3 per line, 2 items gives x
        /// = 400 - 100 - 105 = 195.
        /// </summary>
        protected override void AlignCenter()
        {
            RectTransform scrollRectTransform = ScrollRect.GetComponent<RectTransform>();
            Vector2 anchoredPosition = Vector2.zero;

            switch (_arrangement)
            {
                case Arrangement.Horizontal:
                    {
                        int maxPerLine = _maxPerLine == 0 ? 1 : _maxPerLine;
                        int maxLine = (int)Math.Ceiling(DataCount / (float)_maxPerLine);
                        anchoredPosition.x = DataCount >= _viewCount ? 0 : Math.Max(scrollRectTransform.rect.width * 0.5f - _cellWidth * 0.5f - Math.Max(maxLine - 1, 0) * (_cellWidth + _cellWidthSpace) * 0.5f + _cellSideWidthSpace, 0);
                        anchoredPosition.y = maxPerLine >= _maxPerLine ? 0 : -scrollRectTransform.rect.height * 0.5f + _cellHeight * 0.5f + Math.Max(maxPerLine - 1, 0) * (_cellHeight + _cellHeightSpace) * 0.5f + _cellSideHeightSpace;
                    }
                    break;
                case Arrangement.Vertical:
                    {
                        int maxLine = _maxPerLine == 0 ? 1 : (int)Math.Ceiling(DataCount / (float)_maxPerLine);
                        anchoredPosition.x = DataCount >= _maxPerLine ? 0 : Math.Max(scrollRectTransform.rect.width * 0.5f - _cellWidth * 0.5f - (Math.Min(DataCount, _maxPerLine) - 1) * (_cellWidth + _cellWidthSpace) * 0.5f - _cellSideWidthSpace, 0);
                        anchoredPosition.y = maxLine >= _viewCount ? 0 : -scrollRectTransform.rect.height * 0.5f + _cellHeight * 0.5f + (maxLine - 1) * (_cellHeight + _cellHeightSpace) * 0.5f + _cellSideHeightSpace;
                    }
                    break;
            }

            Image image = GetComponent<Image>();

            if (null != image)
            {
                // The Image takes raycasts only when no centring offset was applied.
                image.raycastTarget = anchoredPosition == Vector2.zero;
            }

            scrollRectTransform.anchoredPosition = anchoredPosition;
        }

        protected override void OnValueChanged(Vector2 vt2)
        {
            base.OnValueChanged(vt2);

            switch (_arrangement)
            {
                case Arrangement.Horizontal:
                    // Positions outside 0 to 1 occur while content is pulled past its ends, and
                    // they are ignored so the window is not rebuilt during the bounce.
                    if (vt2.x < 0 || vt2.x > 1)
                    {
                        return;
                    }
                    break;
                case Arrangement.Vertical:
                    if (vt2.y > 1 || vt2.y < 0)
                    {
                        return;
                    }
                    break;
            }

            int scrollPerLineIndex = GetCurrentScrollDataIndex();

            if (scrollPerLineIndex == _currentScrollPerLineIndex)
            {
                return;
            }

            // Scroll-driven refreshes clear the delay flag, so SetUpdateRectElement creates the
            // whole window at once.
            IsHiddenViewDelay = false;
            SetUpdateRectElement(scrollPerLineIndex);
        }

        protected override int CalcStartDataIndex()
        {
            return Math.Max(0, Math.Min(MathUtils.SafeDivideInt(DataCount - 1, _maxPerLine) - _viewCount, _currentScrollPerLineIndex - _cacheViewCount) * _maxPerLine);
        }

        protected override int CalcEndDataIndex()
        {
            return Math.Min(DataCount - 1, (_currentScrollPerLineIndex + _viewCount + _cacheViewCount) * _maxPerLine);
        }

        protected override void DelaySetUpdateRectElement(int scrollPerLineIndex)
        {
            if (scrollPerLineIndex < 0)
            {
                return;
            }

            _currentScrollPerLineIndex = scrollPerLineIndex;

            int startDataIndex = CalcStartDataIndex();
            int endDataIndex = CalcEndDataIndex();

            // Removal runs before creation so elements leaving the window are gone before new ones
            // are requested.
            ElementRemove(startDataIndex, endDataIndex);

            // The first _viewCount lines are created with the DelayShowTime stagger. The rest of
            // the window is filled by a separate coroutine with no interval.
            int splitDataIndex = Math.Min(startDataIndex + _viewCount * _maxPerLine, endDataIndex);

            if (endDataIndex > splitDataIndex)
            {
                ContextEntranceUtils.StaticStartCoroutine(DelayElementCreat(splitDataIndex, endDataIndex, 0f));
            }

            ContextEntranceUtils.StaticStartCoroutine(DelayElementCreat(startDataIndex, splitDataIndex, DelayShowTime));
        }

        protected override void SetUpdateRectElement(int scrollPerLineIndex)
        {
            if (scrollPerLineIndex < 0)
            {
                return;
            }

            _currentScrollPerLineIndex = scrollPerLineIndex;

            int startDataIndex = CalcStartDataIndex();
            int endDataIndex = CalcEndDataIndex();

            ElementRemove(startDataIndex, endDataIndex);

            int splitDataIndex;

            // When scrolled to the last line, the visible part is the tail. The tail is created at
            // once, and earlier cache lines are created by the zero-interval coroutine.
            if (scrollPerLineIndex == MathUtils.SafeDivideInt(DataCount - 1, _maxPerLine))
            {
                // Without the delay flag, the split falls one before the start, so the call below
                // creates the whole window.
                splitDataIndex = IsHiddenViewDelay ? Math.Max(endDataIndex - _viewCount * _maxPerLine, startDataIndex) : startDataIndex - 1;

                if (IsHiddenViewDelay)
                {
                    ContextEntranceUtils.StaticStartCoroutine(DelayElementCreat(startDataIndex, splitDataIndex, 0f));
                }

                ElementCreatAsync(splitDataIndex + 1, endDataIndex);
                return;
            }

            // Not at the end: without the flag the whole window is created now. With the flag,
            // only the first _viewCount lines are created now and the remainder is deferred.
            splitDataIndex = IsHiddenViewDelay ? Math.Min(startDataIndex + _viewCount * _maxPerLine, endDataIndex) : endDataIndex;

            if (IsHiddenViewDelay && endDataIndex > splitDataIndex)
            {
                ContextEntranceUtils.StaticStartCoroutine(DelayElementCreat(splitDataIndex + 1, endDataIndex, 0f));
            }

            ElementCreatAsync(startDataIndex, splitDataIndex);
        }

        public override IEnumerator WaitForSetUpdateRectElementAsync()
        {
            while (_currentScrollPerLineIndex < 0)
            {
                yield return null;
            }

            yield return base.WaitForSetUpdateRectElementAsync();
        }

        protected override void ElementRemove(int startDataIndex, int endDataIndex)
        {
            // Walking backwards keeps DeleteElement's removals from shifting entries not yet
            // visited. The bounds are inclusive.
            for (int elementIndex = ActiveElements.Count - 1; elementIndex >= 0; --elementIndex)
            {
                int dataIndex = ActiveElements[elementIndex].DataIndex;

                if (dataIndex < startDataIndex || dataIndex > endDataIndex)
                {
                    DeleteElement(elementIndex);
                }
            }
        }

        /// <summary>
        /// Skips indices past DataCount and ones already present. It waits only after an actual
        /// creation, so skipped indices cost no time.
        /// </summary>
        IEnumerator DelayElementCreat(int startDataIndex, int endDataIndex, float timeInterval = 0f)
        {
            for (int elementIndex = startDataIndex; elementIndex <= endDataIndex; ++elementIndex)
            {
                if (elementIndex < DataCount && !IsExistDataByDataIndex(elementIndex))
                {
                    ContextEntranceUtils.StaticStartCoroutine(CreateElementAsync(elementIndex));
                    yield return new WaitForSeconds(timeInterval);
                }
            }
        }

        /// <summary>
        /// Starts every missing element's creation coroutine in the same call without waiting
        /// between them.
        /// </summary>
        void ElementCreatAsync(int startDataIndex, int endDataIndex)
        {
            for (int elementIndex = startDataIndex; elementIndex <= endDataIndex; ++elementIndex)
            {
                if (elementIndex < DataCount && !IsExistDataByDataIndex(elementIndex))
                {
                    ContextEntranceUtils.StaticStartCoroutine(CreateElementAsync(elementIndex));
                }
            }
        }

        protected override int GetCurrentScrollDataIndex()
        {
            int scrollPerLineIndex = 0;

            switch (_arrangement)
            {
                case Arrangement.Horizontal:
                    scrollPerLineIndex = Mathf.FloorToInt(MathUtils.SafeDivideFloat(Mathf.Abs(Content.anchoredPosition.x) - _cellSideWidthSpace, _cellWidth + _cellWidthSpace));
                    break;
                case Arrangement.Vertical:
                    scrollPerLineIndex = Mathf.FloorToInt(MathUtils.SafeDivideFloat(Mathf.Abs(Content.anchoredPosition.y) - _cellSideHeightSpace, _cellHeight + _cellHeightSpace));
                    break;
            }

            return Math.Max(0, scrollPerLineIndex);
        }

        protected override Vector2 GetContentSize()
        {
            Vector2 contentSize = Vector2.zero;
            // Example: 7 items at 3 per line give 3 lines, so the vertical height is 2*side + 600
            // + 20, which is 620 with no margin. The other axis keeps the current size.
            int lineCount = Mathf.CeilToInt(DataCount / (float)_maxPerLine);

            switch (_arrangement)
            {
                case Arrangement.Horizontal:
                    contentSize = new Vector2(_cellSideWidthSpace * 2 + _cellWidth * lineCount + _cellWidthSpace * (lineCount - 1), Content.sizeDelta.y);
                    break;
                case Arrangement.Vertical:
                    contentSize = new Vector2(Content.sizeDelta.x, _cellSideHeightSpace * 2 + _cellHeight * lineCount + _cellHeightSpace * (lineCount - 1));
                    break;
            }

            return contentSize;
        }

        /// <summary>
        /// Maps an element index to a normalized position, one step per element beyond the view.
        /// Example: 10 items, view 4, step 1/6, half 2. Index 5 gives 1/12 + 3/6 ≈ 0.583, index 1
        /// gives 0, and index 8 gives 1. It returns without scrolling when everything fits.
        /// </summary>
        public void Focus(int dataIndex)
        {
            int scrollCount = DataCount - _viewCount;

            if (scrollCount <= 0)
            {
                return;
            }

            float step = 1f / scrollCount;
            int halfViewCount = _viewCount / 2;
            float scrollValue = 0;

            if (dataIndex < halfViewCount)
            {
                scrollValue = 0;
            }
            else if (dataIndex > DataCount - halfViewCount - 1)
            {
                scrollValue = 1;
            }
            else if (dataIndex == halfViewCount)
            {
                scrollValue = step * 0.5f;
            }
            else if (dataIndex == DataCount - halfViewCount - 1)
            {
                scrollValue = 1 - step * 0.5f;
            }
            else
            {
                scrollValue = step * 0.5f + step * (dataIndex - halfViewCount);
            }

            scrollValue = Mathf.Clamp(scrollValue, 0, 1);
            SetScrollbarValue(scrollValue, 0f);
        }

        protected override void FucusCenter(int lineIndex)
        {
            if (lineIndex == 0)
            {
                return;
            }

            Vector3 localPosition = GetLocalPositionByDataIndex(lineIndex * _maxPerLine);
            float scrollValue;

            if (_arrangement == Arrangement.Horizontal)
            {
                float centerX = localPosition.x + MathUtils.SafeDivideFloat(_cellWidth, 2f);
                float scrollWidth = Content.rect.width - ScrollRect.viewport.rect.width;
                scrollValue = MathUtils.SafeDivideFloat(centerX - MathUtils.SafeDivideFloat(ScrollRect.viewport.rect.width, 2f), scrollWidth);
            }
            else
            {
                float centerY = localPosition.y - MathUtils.SafeDivideFloat(_cellHeight, 2f);
                float scrollHeight = Content.rect.height - ScrollRect.viewport.rect.height;
                // Vertical positions are negative, so the absolute distance is taken before
                // dividing by the scrollable height.
                scrollValue = MathUtils.SafeDivideFloat(Math.Abs(centerY - MathUtils.SafeDivideFloat(ScrollRect.viewport.rect.height, 2f)), scrollHeight);
            }

            SetScrollbarValue(scrollValue, 0f);
        }

        public void ScrollLoop()
        {
        }
    }
}
