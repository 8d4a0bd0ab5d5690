/*
 * Lays out a scroll list whose lines (rows when vertical, columns when horizontal) can each have a
 * different size along the scroll axis, with up to _maxPerLine items side by side in each line,
 * and creates only the items near the current scroll position. CalcTotalHeightOrWidth builds a
 * running total of line sizes, and item positions, the content size and the current line are all
 * derived from it. Scroll changes go through OnValueChanged to GetCurrentScrollDataIndex and then
 * SetUpdateRectElement, which removes items outside a window of lines around the current one and
 * starts coroutines to create the missing ones. Init must run first, because it supplies the
 * data-to-template mapping that every size lookup invokes and builds the running totals.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using com.bribevex.Common;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 智能列表（多子节点，双缓存）
    /// </summary>
    public class UIMultiSmartScrollViewContent : UIScrollViewContent
    {
        [SerializeField, Range(1, 50)] private int _maxPerLine        = 1;//每行最大个数
        /// <summary>
        /// Size of each template along the scroll axis, indexed by the element index that
        /// _onGetElementIndexFunc returns for a data index; an index outside this array logs an
        /// error and counts as zero size.
        /// </summary>
        [SerializeField]               private float[] _cellMultiHeightOrWidth;
        [SerializeField]               private float _cellWidthSpace;
        [SerializeField]               private float _cellHeightSpace;
        /// <summary>
        /// Size of every cell across the scroll axis, used to offset the items within one line by
        /// their position in that line.
        /// </summary>
        [SerializeField]               private float _cellFixedHeightOrWidth   = 200f;
        /// <summary>
        /// Padding at the start of the content on each axis; GetContentSize adds the padding on the
        /// scroll axis twice, once for each end.
        /// </summary>
        [SerializeField]               private float _cellSideWidthSpace;
        [SerializeField]               private float _cellSideHeightSpace;
        /// <summary>
        /// Number of lines treated as visible when sizing the creation window and when splitting
        /// immediate creation from deferred creation.
        /// </summary>
        [SerializeField, Range(0, 30)] private int   _viewCount                = 5;
        /// <summary>
        /// Extra lines kept alive before the current line and after the visible ones.
        /// </summary>
        [SerializeField, Range(0, 10)] private int   _cacheViewCount           = 2;

        //记录当前滚动到的行
        private int _currentScrollDataIndex = -1;

        //计算坐标的时候 需要执行每一行的数据索引转元素索引
        private Func<int, int> _onGetElementIndexFunc;

        //记录每行的高度或者宽度
        private float[] _totalHeightOrWidth;

        /// <summary>
        /// 每行元素数
        /// </summary>
        public int MaxPerLine
        {
            get { return this._maxPerLine; }
        }
        
        /// <summary>
        /// Stores the data-to-template mapping and builds the running line sizes before the base
        /// initialisation, so that positions and content size computed from then on can read them;
        /// getElementIndexFunc must not be null, since every size lookup invokes it directly.
        /// </summary>
        public override void Init(string elementPrefabResourcePath, int dataCount,
                                  Action<GameObject, int> onInitializeElementAction,
                                  Action<GameObject, int> onDestroyElementAction = null,
                                  Action setUpdateContentSizeAction = null,
                                  Func<int, int> getElementIndexFunc = null, bool singleIsCanAllNoSelect = false,
                                  Func<int, Vector3> getElementLocalPositionFunc = null, bool isReinit = false)
        {
            this._onGetElementIndexFunc = getElementIndexFunc;
            this.CalcTotalHeightOrWidth(dataCount);
            
            //注册滚动条的滚轮改变事件
            this.ScrollRect.onValueChanged.RemoveAllListeners();
            // Listeners are cleared first so that calling Init again leaves a single
            // OnValueChanged subscription; any other listener on this ScrollRect is dropped as
            // well.
            this.ScrollRect.onValueChanged.AddListener(this.OnValueChanged);
            
            base.Init(elementPrefabResourcePath, dataCount, onInitializeElementAction, onDestroyElementAction,
                      setUpdateContentSizeAction, getElementIndexFunc, singleIsCanAllNoSelect,
                      getElementLocalPositionFunc, isReinit);
        }

        /// <summary>
        /// 动态添加元素（末尾后面追加元素）
        /// </summary>
        /// <param name="addDataCount">要添加的个数</param>
        public override void AddElements(int addDataCount = 1)
        {
            // DataCount grows before the totals are rebuilt, so the lines of the new items are
            // included in the running sizes.
            this.DataCount += addDataCount;
            this.CalcTotalHeightOrWidth(this.DataCount);
            base.AddElements(addDataCount);

            //历史遗留问题，这个要异步创建，否则part2每行数不足时， 动态添加的元素挡住了（MaxPerline > 0 && this.DataCount % MaxPerline == 0）的元素
            int startIndex = this.DataCount - addDataCount;
            for (int i = startIndex; i < this.DataCount; i++)
            {
                ContextEntranceUtils.StaticStartCoroutine(this.CreateElementAsync(i));
            }
        }

        /// <summary>
        /// 计算不同模板高度
        /// </summary>
        /// <param name="dataCount"></param>
        private void CalcTotalHeightOrWidth(int dataCount)
        {
            // A non-positive _maxPerLine is only logged, and the line count below is still
            // computed through SafeDivideFloat.
            if (this._maxPerLine <= 0)
            {
                LogManager.LogError("配置的每行个数错误");
            }

            //总行数
            int lineCount = Mathf.CeilToInt(MathUtils.SafeDivideFloat(dataCount, this._maxPerLine));
            this._totalHeightOrWidth = new float[lineCount];
            float height = 0;
            for (int i = 0; i < lineCount; i++)
            {
                // Only the first item of each line decides that line's size, so items sharing a
                // line are expected to use templates of the same size.
                height += this.GetHeighOrWidthByDataIndex(i * this._maxPerLine);
                this._totalHeightOrWidth[i] = height;
            }
        }

        /// <summary>
        /// 根据数据索引获取对应的绘制高度
        /// </summary>
        /// <param name="dataIndex"></param>
        /// <returns></returns>
        private float GetHeighOrWidthByDataIndex(int dataIndex)
        {
            if (dataIndex < 0)
            {
                return 0;
            }

            int elementIndex = this._onGetElementIndexFunc.Invoke(dataIndex);
            if (elementIndex < 0 || elementIndex >= this._cellMultiHeightOrWidth.Length)
            {
                LogManager.LogError("没有设置第", elementIndex, "的高度或者宽度");
                return 0;
            }

            // The returned size includes the spacing along the scroll axis (height spacing when
            // vertical, width spacing when horizontal), which is why the running totals contain
            // one gap per line.
            return dataIndex >= 0
                           ? this._cellMultiHeightOrWidth[elementIndex] +
                             (Arrangement.Vertical == this._arrangement
                                 ? this._cellHeightSpace
                                 : this._cellWidthSpace)
                           : 0;
        }

        /// <summary>
        /// 获取当前数据相关的总长度
        /// </summary>
        /// <param name="dataIndex"></param>
        /// <returns></returns>
        private float GetTotalHeighOrWidthByDataIndex(int dataIndex)
        {
            if (dataIndex < 0)
            {
                return 0;
            }

            //此数据所对应的模板宽度
            int elementIndex = this._onGetElementIndexFunc.Invoke(dataIndex);

            //计算当前行的增加之后的累计值
            int lineIndex = Mathf.FloorToInt(MathUtils.SafeDivideFloat(dataIndex, this._maxPerLine));
            // The first line starts at 0; a line index past the totals, or totals not yet built,
            // also yields 0.
            if (null == this._totalHeightOrWidth || lineIndex <= 0 || lineIndex >= this._totalHeightOrWidth.Length)
            {
                return 0f;
            }

            switch (this._arrangement)
            {
                case Arrangement.Horizontal:
                    return this._totalHeightOrWidth[lineIndex] - this._cellMultiHeightOrWidth[elementIndex] -
                           this._cellWidthSpace;
                case Arrangement.Vertical:
                    return this._totalHeightOrWidth[lineIndex] - this._cellMultiHeightOrWidth[elementIndex] -
                           this._cellHeightSpace;
            }

            return 0;
        }

        /// <summary>
        /// 计算得到所有的累计宽度或者高度
        /// </summary>
        /// <returns></returns>
        private float GetWholeTotalHeighOrWidth()
        {
            // An empty list has zero extent, so GetContentSize then yields only the padding.
            if (this.DataCount <= 0)
            {
                return 0;
            }

            int elementIndex = this._onGetElementIndexFunc.Invoke(this.DataCount - 1);
            if (this.DataCount <= 0)
            {
                return 0f;
            }

            // Start of the last item's line plus that item's template size, leaving no trailing
            // spacing. Example: 110 + 150 = 260 for four items in two lines.
            return this.GetTotalHeighOrWidthByDataIndex(this.DataCount - 1) +
                   this._cellMultiHeightOrWidth[elementIndex];
        }

        public override Vector3 GetLocalPositionByDataIndex(int dataIndex)
        {
            float x = 0f;
            float y = 0f;
            // Data index -1 maps to the origin.
            if (dataIndex == -1)
            {
                return Vector3.zero;
            }

            switch (this._arrangement)
            {
                case Arrangement.Horizontal:
                    // Horizontal: x follows the running line offsets, and y steps down by one
                    // fixed cell plus spacing for each position within the line.
                    x = this._cellSideWidthSpace + this.GetTotalHeighOrWidthByDataIndex(dataIndex);
                    y = -this._cellSideHeightSpace -
                        (dataIndex % this._maxPerLine) * (this._cellFixedHeightOrWidth + this._cellHeightSpace);
                    break;
                case Arrangement.Vertical:
                    // Vertical: x steps right by one fixed cell plus spacing per column, and y
                    // moves down by the line's start offset. Example: three per line, fixed size
                    // 200 and width spacing 10 put data index 4 in column 1, so x = side padding +
                    // 210.
                    x = this._cellSideWidthSpace +
                        (dataIndex % this._maxPerLine) * (this._cellFixedHeightOrWidth + this._cellWidthSpace);
                    y = -this._cellSideHeightSpace - this.GetTotalHeighOrWidthByDataIndex(dataIndex);
                    break;
            }

            return new Vector3(x, y);
        }

        protected override void OnValueChanged(Vector2 vt2)
        {
            base.OnValueChanged(vt2);
            switch (this._arrangement)
            {
                case Arrangement.Horizontal:
                {
                    float progress = vt2.x;
                    // Progress outside 0..1 leaves the created items as they are.
                    if (progress < 0f || progress > 1f)
                    {
                        return;
                    }

                    break;
                }
                case Arrangement.Vertical:
                {
                    float progress = vt2.y;
                    if (progress > 1f || progress < 0)
                    {
                        return;
                    }

                    break;
                }
            }

            //滑动层级变化时
            int elementIndex = this.GetCurrentScrollDataIndex();
            //索引没改变 直接返回
            if (elementIndex == this._currentScrollDataIndex)
            {
                return;
            }

            //取消延迟执行
            this.IsHiddenViewDelay = false;
            // Clearing IsHiddenViewDelay first makes SetUpdateRectElement create the whole window
            // at once instead of splitting off a deferred part.
            this.SetUpdateRectElement(elementIndex);
        }

        protected override int CalcStartDataIndex()
        {
            return Math.Max(0,
                            Math.Min(
                                MathUtils.SafeDivideInt(this.DataCount - 1, this._maxPerLine) - this._viewCount,
                                this._currentScrollDataIndex - this._cacheViewCount) * this._maxPerLine);
        }

        protected override int CalcEndDataIndex()
        {
            // Inclusive end: the first data index of the line _viewCount + _cacheViewCount lines
            // past the current one, capped at the last item. With the same numbers, (6 + 5 + 2) *
            // 2 = 26 is capped to 19.
            return Math.Min(this.DataCount - 1,
                            (this._currentScrollDataIndex + this._viewCount + this._cacheViewCount) *
                            this._maxPerLine);
        }

        protected override void DelaySetUpdateRectElement(int scrollPerLineIndex)
        {
            // A negative line leaves the created items unchanged.
            if (scrollPerLineIndex < 0)
            {
                return;
            }

            // The line is recorded first because both range calculations read
            // _currentScrollDataIndex.
            this._currentScrollDataIndex = scrollPerLineIndex;
            int startDataIndex = this.CalcStartDataIndex();
            int endDataIndex = this.CalcEndDataIndex();
            // Items outside the new window are destroyed before anything is created.
            this.ElementRemove(startDataIndex, endDataIndex);

            // Boundary between the visible part, which runs _viewCount lines from the start, and
            // the remainder up to the end.
            int viewData2cache2Count = Math.Min(startDataIndex + this._viewCount * this._maxPerLine, endDataIndex);
            if (endDataIndex > viewData2cache2Count)
            {
                // The remainder beyond the visible part is created with no interval between items.
                ContextEntranceUtils.StaticStartCoroutine(this.DelayElementCreat(viewData2cache2Count, endDataIndex));
            }

            // The visible part is created one item at a time, with DelayShowTime between items.
            ContextEntranceUtils.StaticStartCoroutine(this.DelayElementCreat(startDataIndex, viewData2cache2Count,
                                                                                  this.DelayShowTime));
        }

        protected override void SetUpdateRectElement(int scrollPerLineIndex)
        {
            if (scrollPerLineIndex < 0)
            {
                return;
            }

            this._currentScrollDataIndex = scrollPerLineIndex;
            int startDataIndex = this.CalcStartDataIndex();
            int endDataIndex = this.CalcEndDataIndex();
            this.ElementRemove(startDataIndex, endDataIndex);

            //最后一行
            if (scrollPerLineIndex == MathUtils.SafeDivideInt(this.DataCount - 1, this._maxPerLine))
            {
                // On the last line with delayed display, immediate creation covers only the last
                // _viewCount lines' worth of items counted back from the end, but not before the
                // window start; otherwise adjustStartIndex is one before the start, so the
                // immediate range below covers the whole window.
                int adjustStartIndex = this.IsHiddenViewDelay
                                           ? Math.Max(endDataIndex - this._viewCount * this._maxPerLine, startDataIndex)
                                           : startDataIndex - 1;

                if (this.IsHiddenViewDelay)
                {
                    // Items before that tail are created by a coroutine that yields between items.
                    ContextEntranceUtils.StaticStartCoroutine(this.DelayElementCreat(startDataIndex, adjustStartIndex));
                }

                this.ElementCreatAsync(adjustStartIndex + 1, endDataIndex);
                return;
            }

            // With delayed display, only the first _viewCount lines of the window are created
            // immediately; otherwise the whole window is.
            int viewData2cache2Count = this.IsHiddenViewDelay
                                           ? Math.Min(startDataIndex + this._viewCount * this._maxPerLine,
                                                      endDataIndex)
                                           : endDataIndex;

            // The rest, starting just past the immediate part, is handed to a coroutine only when
            // at least two items remain beyond it.
            if (this.IsHiddenViewDelay && endDataIndex > viewData2cache2Count + 1)
            {
                ContextEntranceUtils.StaticStartCoroutine(
                    this.DelayElementCreat(viewData2cache2Count + 1, endDataIndex));
            }

            this.ElementCreatAsync(startDataIndex, viewData2cache2Count);
        }

        public override IEnumerator WaitForSetUpdateRectElementAsync()
        {
            // _currentScrollDataIndex stays -1 until a window update records a line, so callers
            // resume only after that and then also wait on the base condition.
            while (this._currentScrollDataIndex < 0)
            {
                yield return null;
            }

            yield return base.WaitForSetUpdateRectElementAsync();
        }

        /// <summary>
        /// 移除多余的控件
        /// </summary>
        /// <param name="startDataIndex"></param>
        /// <param name="endDataIndex"></param>
        protected override void ElementRemove(int startDataIndex, int endDataIndex)
        {
            // Walks backward so that, if DeleteElement removes entry i from ActiveElements, the
            // entries still to be visited keep their indices.
            for (int i = this.ActiveElements.Count - 1; i >= 0; i--)
            {
                int curLoopDataIndex = this.ActiveElements[i].DataIndex;
                // The window is inclusive at both ends.
                if (curLoopDataIndex < startDataIndex || curLoopDataIndex > endDataIndex)
                {
                    this.DeleteElement(i);
                }
            }
        }

        /// <summary>
        /// 延时显示
        /// </summary>
        /// <param name="startDataIndex"></param>
        /// <param name="endDataIndex"></param>
        /// <param name="timeInterval"></param>
        /// <returns></returns>
        private IEnumerator DelayElementCreat(int startDataIndex, int endDataIndex, float timeInterval = 0f)
        {
            int elementIndex = startDataIndex;
            // Inclusive range; indices at or past DataCount are skipped, and items that already
            // exist are not created again.
            while (elementIndex <= endDataIndex)
            {
                if (elementIndex < this.DataCount)
                {
                    //没创建才创建，创建过了就不需要创建了
                    if (!this.IsExistDataByDataIndex(elementIndex))
                    {
                        ContextEntranceUtils.StaticStartCoroutine(this.CreateElementAsync(elementIndex));
                        // The wait follows only a started creation, so existing items cost no
                        // pause; a zero interval still yields once between items.
                        yield return new WaitForSeconds(timeInterval);
                    }
                }

                elementIndex++;
            }
        }

        /// <summary>
        /// 创建控件
        /// </summary>
        /// <param name="startDataIndex"></param>
        /// <param name="endDataIndex"></param>
        private void ElementCreatAsync(int startDataIndex, int endDataIndex)
        {
            // Same range rules as DelayElementCreat, but all creation coroutines start within this
            // call, without waiting.
            for (int elementIndex = startDataIndex; elementIndex <= endDataIndex; elementIndex++)
            {
                if (elementIndex < this.DataCount)
                {
                    //没创建才创建，创建过了就不需要创建了
                    if (!this.IsExistDataByDataIndex(elementIndex))
                    {
                        ContextEntranceUtils.StaticStartCoroutine(this.CreateElementAsync(elementIndex));
                    }
                }
            }
        }

        /// <summary>
        /// 获取当前滚动到的行的索引
        /// </summary>
        /// <returns></returns>
        protected override int GetCurrentScrollDataIndex()
        {
            //边界检查
            if (this._totalHeightOrWidth.Length == 0 || this._currentScrollDataIndex < 0)
            {
                return 0;
            }

            // curHeghtOrWidth is the scrolled distance taken from the content's anchored position
            // minus the side padding, in the same units as the running totals.
            float curHeghtOrWidth = 0f;
            switch (this._arrangement)
            {
                case Arrangement.Horizontal:
                    //滚动条在真实width-值+左边间隔
                    curHeghtOrWidth =
                            Mathf.Abs(this.Content.anchoredPosition.x) -
                            this._cellSideWidthSpace;
                    break;
                case Arrangement.Vertical:
                    curHeghtOrWidth = Mathf.Abs(this.Content.anchoredPosition.y) -
                                      this._cellSideHeightSpace;
                    break;
            }

            float preHeght = this.GetTotalHeighOrWidthByDataIndex(this._currentScrollDataIndex);
            //当前滚动到的个数
            int startLine = MathUtils.SafeDivideInt(curHeghtOrWidth < preHeght ? 0 : this._currentScrollDataIndex,
                                                    this._maxPerLine);
            int endLine = MathUtils.SafeDivideInt(curHeghtOrWidth < preHeght
                                                      ? this._currentScrollDataIndex
                                                      : this.DataCount - 1, this._maxPerLine);
            for (int index = startLine; index <= endLine; index++)
            {
                if (this._totalHeightOrWidth[index] >= curHeghtOrWidth)
                {
                    return index;
                }
            }

            // Returns 0 when no line in the searched range reaches the distance.
            return 0;
        }

        /// <summary>
        /// 获取content的宽高
        /// </summary>
        /// <returns></returns>
        protected override Vector2 GetContentSize()
        {
            Vector2 sizeDelta = Vector2.zero;

            switch (this._arrangement)
            {
                case Arrangement.Horizontal:
                    // The length on the scroll axis is the whole item extent plus padding at both
                    // ends; the size on the other axis is left as it is.
                    sizeDelta = new Vector2(
                            this.GetWholeTotalHeighOrWidth() + this._cellSideWidthSpace * 2f,
                            this.Content.sizeDelta.y);
                    break;
                case Arrangement.Vertical:
                    sizeDelta = new Vector2(this.Content.sizeDelta.x,
                            this.GetWholeTotalHeighOrWidth() + this._cellSideHeightSpace * 2f);
                    break;
            }

            return sizeDelta;
        }

        /// <summary>
        /// 聚焦到某行
        /// </summary>
        /// <param name="lineIndex"></param>
        protected override void FucusCenter(int lineIndex)
        {
            if (lineIndex == 0)
            {
                return;
            }

            var localPosition = this.GetLocalPositionByDataIndex(lineIndex * this._maxPerLine);

            var elementIndex = lineIndex * this._maxPerLine;

            float _moveTargetValue;
            if (this._arrangement == Arrangement.Horizontal)
            {
                // The target point is the start of the line's first item plus half of its size
                // including spacing; subtracting half the viewport centres it, and dividing by the
                // scrollable length gives a 0..1 value. Example: x 500 and an item of 200 plus
                // spacing 10 give 605; a viewport of 400 leaves 405; content 2000 minus 400 gives
                // 1600, so about 0.25.
                var xpos = localPosition.x + MathUtils.SafeDivideFloat(
                                   this.GetHeighOrWidthByDataIndex(elementIndex), 2f);
                var totalWidth = this.Content.rect.width - this.ScrollRect.viewport.rect.width;
                _moveTargetValue =
                        MathUtils.SafeDivideFloat(
                            xpos - MathUtils.SafeDivideFloat(this.ScrollRect.viewport.rect.width, 2f),
                            totalWidth);
            }
            else
            {
                // Same calculation on the vertical axis, using the item's local y.
                var ypos = localPosition.y + MathUtils.SafeDivideFloat(
                                   this.GetHeighOrWidthByDataIndex(elementIndex), 2f);
                var totalHeight = this.Content.rect.height - this.ScrollRect.viewport.rect.height;
                _moveTargetValue =
                        MathUtils.SafeDivideFloat(
                            ypos - MathUtils.SafeDivideFloat(this.ScrollRect.viewport.rect.height, 2f),
                            totalHeight);
            }

            // SetScrollbarValue clamps the value to 0..1 and applies it with no tween.
            this.SetScrollbarValue(_moveTargetValue, 0f);
        }
    }
}
