/*
 * Lays out a scrollable grid of cells whose sizes depend on a per-index type, showing only a
 * window of them. CalcTotalSize precomputes each index's top-left position and the content size
 * from _cellMultiSize, with getElementIndexFunc mapping each data index to a type. On each scroll
 * change, CalcStartDataIndex finds the first visible row and column from the content offset, and
 * CalcActiveDataIndexSet widens that into a block of rows and columns plus a cache margin.
 * SetUpdateRectElement then despawns elements outside the block and spawns the missing ones.
 * SetScrollbarValue moves the view from code, either instantly or tweened.
 */
using System;
using System.Collections;
using Wintellect.PowerCollections;
using com.bribevex.Common;
using DG.Tweening;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 地图式ScrollViewContent
    /// </summary>
    [DisallowMultipleComponent]
    public class UIMapScrollViewContent : UIScrollViewContent
    {
        /// <summary>
        /// Columns per row; data index = row * _maxPerLine + column.
        /// </summary>
        [SerializeField]
        [Range(1, 50)]
        private int _maxPerLine = 1;//每行个数

        [SerializeField]
        [Range(0, 30)]
        private int _viewRowCount = 5;//显示的最大行数

        [SerializeField]
        [Range(0, 30)]
        private int _viewColumnCount = 5;//显示的每行个数

        /// <summary>
        /// Added to both the row count and the column count of the live window.
        /// </summary>
        [SerializeField]
        [Range(0, 10)]
        private int _cacheViewCount = 1;//缓存显示的每行个数

        /// <summary>
        /// _vertical and _horizontal decide which axes GetScrollbarValue reports; with both false,
        /// scroll changes never re-layout.
        /// </summary>
        [SerializeField]
        protected bool _vertical;
        [SerializeField]
        protected bool _horizontal;
        
        [SerializeField]
        private float _cellWidthSpace = 0f;//每块的宽度间距距离
        [SerializeField]
        private float _cellHeightSpace = 0f;//每块的高度间距距离
        /// <summary>
        /// Margin before the first and after the last cell on each axis.
        /// </summary>
        [SerializeField]
        private float _cellSideWidthSpace = 0f;//边缘的宽度间距距离
        [SerializeField]
        private float _cellSideHeightSpace = 0f;//边缘的高度间距距离

        /// <summary>
        /// Start index of the last layout pass, or -1 before the first pass; used to skip redundant
        /// passes.
        /// </summary>
        private int _firstScrollDataIndex = -1;
        private Func<int, int> _onGetElementIndexFunc;
        /// <summary>
        /// Indexed by the type number from the element index function, not by data index.
        /// </summary>
        [SerializeField]
        private Vector2[] _cellMultiSize;//每种元素的宽高
        /// <summary>
        /// One top-left offset per data index, with y negative going down.
        /// </summary>
        private Vector2[] _cellPositions;//每块的位置
        private Vector2 _totalSize;//内容的总宽高

        /// <summary>
        /// Returns zero for unknown types; it needs the index function from Init.
        /// </summary>
        public Vector2 GetElementSizeByIndex(int dataIndex)
        {
            int elementIndex = _onGetElementIndexFunc(dataIndex);
            if (_cellMultiSize == null || elementIndex < 0 || elementIndex >= _cellMultiSize.Length)
            {
                return Vector2.zero;
            }

            return _cellMultiSize[elementIndex];
        }

        // 设置滚动条的值
        [Obsolete]
        public void SetScrollbarValue(float value, float changeTime = 0)
        {
            LogManager.LogError("方法参数有问题，请使用"+ nameof(SetScrollbarValue)+"(Vector2 value, float changeTime = MathUtils.IntZero)");
        }
        
        /// <summary>
        /// Clamps both axes to [0, 1]. With a vertical scrollbar, setting the bar values drives the
        /// scroll; otherwise Content is placed directly.
        /// </summary>
        public void SetScrollbarValue(Vector2 value, float changeTime = 0)
        {
            if (null == ScrollRect)
            {
                return;
            }

            value.x = Math.Min(1, value.x);
            value.y = Math.Min(1, value.y);
            value.x = Math.Max(0, value.x);
            value.y = Math.Max(0, value.y);

            if (ScrollRect.verticalScrollbar != null)
            {
                if (ScrollRect.horizontalScrollbar != null)
                {
                    ScrollRect.horizontalScrollbar.value = value.x;
                }
                ScrollRect.verticalScrollbar.value = value.y;
                ScrollRect.onValueChanged.Invoke(value);
                OnValueChanged(value);
            }
            else
            // 手动设定
            {
                Vector2 cur = GetScrollbarValue();
                if (MathUtils.IsEqual(changeTime, 0))
                {
                    // Inset = scrollable distance times -(1 - y): content height 1000, scale 1 and
                    // viewport 400 give 600, so y = 1 shows the top (inset 0) and y = 0 shows the
                    // bottom (inset -600); x works the same from the left edge.
                    Content.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,
                        Math.Max(Content.rect.height * Content.transform.localScale.y - ScrollRect.viewport.rect.height, 0) *
                        -(1 - value.y), Content.rect.height);
                    Content.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,
                        Math.Max(
                            Content.rect.width * Content.transform.localScale.x - ScrollRect.viewport.rect.width,
                            0) *
                        -value.x, Content.rect.width);

                    ScrollRect.onValueChanged.Invoke(value);
                    OnValueChanged(value);
                }
                else
                {
                    // Tweens a copy of the current value to the target over changeTime and applies
                    // the same placement and events on each update.
                    DOTween.To(() => cur, delegate (Vector2 pos)
                        {
                            cur = pos;
                        }, value, changeTime)
                        .OnUpdate(delegate
                        {
                            Content.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,
                                Math.Max(
                                    Content.rect.height * Content.transform.localScale.y - ScrollRect.viewport.rect.height,
                                    0) * -(1 - cur.y), Content.rect.height);
                            Content.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,
                                Math.Max(Content.rect.width * Content.transform.localScale.x - ScrollRect.viewport.rect.width,
                                    0) * -cur.x, Content.rect.width);

                            ScrollRect.onValueChanged.Invoke(cur);
                            OnValueChanged(cur);
                        });
                }
            }
        }

        /// <summary>
        /// Per axis: 0 when the content fits the viewport, the scrollbar value when there is one,
        /// otherwise derived from the offset; for example, y offset 150 over a scrollable height of
        /// 600 gives 1 - 0.25 = 0.75.
        /// </summary>
        public  Vector2 GetScrollbarValue()
        {
            Vector2 ret = Vector2.zero;
            if (_vertical)
            {
                if (Content.rect.height <= ScrollRect.viewport.rect.height)
                {
                    ret.y = 0;
                }
                else if (null != ScrollRect.verticalScrollbar)
                {
                    ret.y = ScrollRect.verticalScrollbar.value;
                }
                else
                {
                    ret.y = 1 - Mathf.Clamp(Content.anchoredPosition.y / (Content.rect.height * Content.transform.localScale.y - ScrollRect.viewport.rect.height),
                        0, 1);
                }
            }

            if (_horizontal)
            {
                if (Content.rect.width <= ScrollRect.viewport.rect.width)
                {
                    ret.x = 0;
                }
                else if (null != ScrollRect.horizontalScrollbar)
                {
                    ret.x = ScrollRect.horizontalScrollbar.value;
                }
                else
                {
                    ret.x = Mathf.Clamp(-Content.anchoredPosition.x / (Content.rect.width * Content.transform.localScale.x - ScrollRect.viewport.rect.width)
                        , 0, 1);
                }
            }

            return ret;
        }

        protected override void OnValueChanged(Vector2 vt2)
        {
            base.OnValueChanged(vt2);
            if (!_vertical && !_horizontal)
            {
                return;
            }
            // Re-layout only happens when the first visible index changes, which keeps small
            // scroll moves cheap.
            int curStartDataIndex = CalcStartDataIndex();
            if (curStartDataIndex == _firstScrollDataIndex)
            {
                return;
            }
            SetUpdateRectElement(curStartDataIndex);
        }

        public override void Init(string elementPrefabResourcePath,
            int dataCount,
            Action<GameObject, int> onInitializeElementAction,
            Action<GameObject, int> onDestroyElementAction = null,
            Action setUpdateContentSizeAction = null,
            Func<int, int> getElementIndexFunc = null,
            bool singleIsCanAllNoSelect = false,
            Func<int, Vector3> getElementLocalPositionFunc = null,
            bool isReinit = false)
        {
            // Positions and the total size must exist before base Init, because base Init sizes
            // the content and creates elements that read _cellPositions.
            _onGetElementIndexFunc = getElementIndexFunc;
            CalcTotalSize(dataCount);

            // Replacing the listeners ensures a single OnValueChanged subscription across repeated
            // Init calls.
            ScrollRect.onValueChanged.RemoveAllListeners();
            ScrollRect.onValueChanged.AddListener(OnValueChanged);
            base.Init(elementPrefabResourcePath, dataCount, onInitializeElementAction, onDestroyElementAction,
                setUpdateContentSizeAction, getElementIndexFunc, singleIsCanAllNoSelect, getElementLocalPositionFunc, isReinit);
        }

        public override Vector3 GetLocalPositionByDataIndex(int dataIndex)
        {
            // -1 is the value elements receive when they are recycled.
            if (dataIndex == -1)
            {
                return Vector3.zero;
            }

            // Reads the precomputed table, so the index must be below the count given to the last
            // CalcTotalSize.
            return _cellPositions[dataIndex];
        }

        //刷新数据
        public override void Refresh(int dataIndex)
        {
            int curStartDataIndex = CalcStartDataIndex();

            // Only indices inside the current window can have a live element; the search then
            // matches by DataIndex rather than by list position.
            Set<int> dataIndexSet = CalcActiveDataIndexSet(curStartDataIndex);
            if (!dataIndexSet.Contains(dataIndex))
            {
                return;
            }

            GameObject comp = null;
            for (int i = ActiveElements.Count - 1; i >= 0; --i)
            {
                if (ActiveElements[i].DataIndex == dataIndex)
                {
                    comp = ActiveElements[i].gameObject;
                    break;
                }
            }

            if (null == comp)
            {
                return;
            }

            OnInitializeElementSignal.Dispatch(comp.gameObject, dataIndex);
        }


        /// <summary>
        /// The row is the first one whose scaled bottom edge lies below the vertical offset; the
        /// column is the first cell in row 0 whose right edge lies past the horizontal offset. With
        /// rows 100 high, cells 80 wide, no spacing, 4 per line and offsets (170, 250), the row is
        /// 2 and the column is 2, giving 10; with no match the value stays 0.
        /// </summary>
        protected override int CalcStartDataIndex()
        {
            float x = -Content.anchoredPosition.x;
            float y = Content.anchoredPosition.y;
            // 行数
            int verticalIndex = 0;
            // 列数
            int horizontalIndex = 0;

            int rowCount = Mathf.CeilToInt(MathUtils.SafeDivideFloat(DataCount, _maxPerLine));
            for (int i = 0; i < rowCount; i++)
            {
                if (i * _maxPerLine >= _cellPositions.Length)
                {
                    continue;
                }

                int elementIndex = _onGetElementIndexFunc(i * _maxPerLine);
                if (y < (-_cellPositions[i * _maxPerLine].y + _cellMultiSize[elementIndex].y) * Content.transform.localScale.y)
                {
                    verticalIndex = i;
                    break;
                }
            }

            for (int j = 0; j < _maxPerLine; j++)
            {
                if (j >= _cellPositions.Length)
                {
                    continue;
                }

                int elementIndex2 = _onGetElementIndexFunc(j);
                if (x < (_cellPositions[j].x + _cellMultiSize[elementIndex2].x) * Content.transform.localScale.x)
                {
                    horizontalIndex = j;
                    break;
                }
            }

            // 计算行索引和列索引
            return verticalIndex * _maxPerLine + horizontalIndex;
        }

        protected override Vector2 GetContentSize()
        {
            return _totalSize;
        }

        /// <summary>
        /// The argument is only checked and recorded; the window comes from the current content
        /// offset.
        /// </summary>
        protected override void SetUpdateRectElement(int scrollPerLineIndex)
        {
            if (scrollPerLineIndex < 0)
            {
                return;
            }

            _firstScrollDataIndex = scrollPerLineIndex;
            int startDataIndex = CalcStartDataIndex();
            Set<int> dataIndexSet = CalcActiveDataIndexSet(startDataIndex);

            // Walks backwards so that DeleteElement's removal by list position does not shift
            // entries still to be checked.
            for (int i = ActiveElements.Count - 1; i >= 0; i--)
            {
                int dataIndex = ActiveElements[i].DataIndex;
                if (!dataIndexSet.Contains(dataIndex))
                {
                    DeleteElement(i);
                }
            }

            foreach (int index in dataIndexSet)
            {
                // The window can extend past the data, so indices at or above DataCount are
                // skipped.
                if (index < DataCount && !IsExistDataByDataIndex(index))
                {
                    ContextEntranceUtils.StaticStartCoroutine(CreateElementAsync(index, null));
                }
            }
        }

        public override IEnumerator WaitForSetUpdateRectElementAsync()
        {
            // Before the first layout there is nothing to wait for.
            if (_firstScrollDataIndex < 0)
            {
                yield break;
            }

            int startDataIndex = CalcStartDataIndex();
            Set<int> dataIndexSet = CalcActiveDataIndexSet(startDataIndex);

            foreach (int i in dataIndexSet)
            {
                if (i < DataCount)
                {
                    UIContentElement element = GetByDataIndex(i);
                    while (null == element || null == element.Transform)
                    {
                        yield return null;
                        element = GetByDataIndex(i);
                    }
                }
            }
        }

        /// <summary>
        /// Block of (_viewRowCount + cache) rows by (_viewColumnCount + cache) columns from the
        /// start index, clipped at the row's end: with 10 per line, start 13 and 5+1 each way, it
        /// yields 13–18, 23–28 … 63–68; start 17 yields only columns 17–19 of each row.
        /// </summary>
        Set<int> CalcActiveDataIndexSet(int startDataIndex)
        {
            Set<int> ret = new Set<int>();
            int startDataIndexOffSet = startDataIndex % _maxPerLine;
            for (int i = 0; i < _viewRowCount + _cacheViewCount; ++i)
            {
                int dataIndexOffSet = i * _maxPerLine;
                for (int j = 0; j < _viewColumnCount + _cacheViewCount; ++j)
                {
                    if (startDataIndexOffSet + j < _maxPerLine)
                    {
                        ret.Add(startDataIndex + dataIndexOffSet + j);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Cells go left to right at the running x, each row starting below the tallest cell of the
        /// previous row, and width tracks the widest row. For example, widths 100 and 50, spacing
        /// 10 and side 5 put cells at x 5 and 115, and give a total width of 175 - 10 + 5 = 170.
        /// </summary>
        private void CalcTotalSize(int dataCount)
        {
            if (_maxPerLine <= 0)
            {
                LogManager.LogError("配置的每行个数错误");
            }

            _cellPositions = new Vector2[dataCount];
            int rowCount = Mathf.CeilToInt(MathUtils.SafeDivideFloat(dataCount, _maxPerLine));

            // y轴
            float curHeight = _cellSideHeightSpace;
            // x轴
            float maxWidth = 0;
            for (int i = 0; i < rowCount; ++i)
            {
                float rowMaxHeight = 0;
                // x轴
                float curWidth = _cellSideWidthSpace;
                // 每行的列数 (可能是满行也可能是未满行）
                int cellCount = Math.Min(_maxPerLine, dataCount - i * _maxPerLine);
                for (int j = 0; j < cellCount; ++j)
                {
                    int dataIndex = i * _maxPerLine + j;
                    int elementIndex = _onGetElementIndexFunc(dataIndex);
                    // An unknown type stops the pass, which leaves later positions at zero and the
                    // total size unchanged.
                    if (elementIndex < 0 || elementIndex >= _cellMultiSize.Length)
                    {
                        LogManager.LogError("没有设置第", elementIndex, "的高度或者宽度");
                        return;
                    }
                    _cellPositions[dataIndex] = new Vector2(curWidth, -curHeight);
                    curWidth += _cellMultiSize[elementIndex].x + _cellWidthSpace;
                    rowMaxHeight = Math.Max(_cellMultiSize[elementIndex].y, rowMaxHeight);
                }

                curHeight += rowMaxHeight + _cellHeightSpace;
                maxWidth = Math.Max(maxWidth, curWidth);
            }

            // Removes the spacing added after the last column and row, then adds the far-side
            // margin.
            _totalSize.x = maxWidth - _cellWidthSpace + _cellSideWidthSpace;
            _totalSize.y = curHeight - _cellHeightSpace + _cellSideHeightSpace;
        }
    }
}
