/*
 * Keeps a pooled set of child UI elements under Content, one per data index, and drives their
 * creation, layout refresh and recycling. Init either rebuilds everything (Reset, rebinding the
 * signals, a new prefab pool, the data count, then element creation) or only updates the count and
 * re-initialises the live elements. Elements are spawned by coroutines (CreateElementAsync through
 * AddChildAsync), and _dataIndexs and _resetVersion keep those coroutines from duplicating
 * elements or adding stale ones after a Reset. ActiveElements stays sorted by DataIndex, with
 * sibling order matching. Position, start index and content size are virtual hooks that subclasses
 * fill in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Wintellect.PowerCollections;
using com.bribevex.Common;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// UI元素父节点
    /// </summary>
    [DisallowMultipleComponent]
    public class UIContent : MonoBehaviour
    {
        /// <summary>
        /// When set, SetUpdateContentSize calls this instead of assigning GetContentSize() to
        /// Content.sizeDelta; a full Init overwrites it, even with null.
        /// </summary>
        public Action SetUpdateContentSizeAction;


        #region 内部变量

        /// <summary>
        ///     UI元素父节点
        /// </summary>
        public RectTransform Content;

        /// <summary>
        /// Number of data items; only SetDataCount and Reset change it, and layout methods create
        /// elements only below it.
        /// </summary>
        protected int DataCount;

        /// <summary>
        /// IsFixCut or IsDynamicCut turns on the element mask for each element created after the
        /// flag is set.
        /// </summary>
        public bool IsFixCut = false;

        //动态背景遮罩设置
        public bool IsDynamicCut = false;

        /// <summary>
        /// Line index passed to the first layout and to FucusCenter during a full Init.
        /// </summary>
        public int FocusLineIndex;


        // 根据DataIndex获取对象位置；
        private Func<int, Vector3> GetElementLocalPositionFunc;


        /// <summary>格子当前的预制件缓存池</summary>
        [HideInInspector] 
        public readonly List<UIContentElement> ActiveElements = new List<UIContentElement>();

        /// <summary>
        ///     当元素初始化时触发的回调（GameObject:元素对象，Int:元素索引）
        /// </summary>
        public Signal<GameObject, int> OnInitializeElementSignal = new Signal<GameObject, int>();

        /// <summary>
        ///     当元素在回收时触发的回调（GameObject:元素对象，Int:元素索引）
        /// </summary>
        public Signal<GameObject, int> OnDestroyElementSignal = new Signal<GameObject, int>();

        /// <summary>
        /// Its Name is compared with the prefab path in Init to decide whether a full rebuild is
        /// needed.
        /// </summary>
        private PrefabPool _elementPrefabPool;

        /// <summary>
        /// Data indices whose creation coroutine is still running, so that a second request for the
        /// same index returns at once.
        /// </summary>
        private readonly Set<int> _dataIndexs = new Set<int>();

        /// <summary>
        /// Incremented by Reset; a creation coroutine that sees a different value after spawning
        /// throws its element away.
        /// </summary>
        private int _resetVersion;

        #endregion

        #region 滚动列表式的一些设置

        /// <summary>
        /// Chooses DelaySetUpdateRectElement over SetUpdateRectElement for the first layout of a
        /// full Init.
        /// </summary>
        public bool IsDelayShowOneByOne = false;

        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("AsynTimeInterval")]
        protected float DelayShowTime;

        /// <summary>
        /// When true, a full Init calls AlignCenter before the elements are laid out.
        /// </summary>
        [SerializeField]
        private bool _isAlignCenter = false;

        //是否隐藏被遮挡的对象
        public bool IsHiddenViewDelay = true;

        //==============控制用=====================
        //控制滚动不滚了
        public bool IsPause = false;

        #endregion

        #region 内部处理

        /// <summary>
        ///     初始化UIWarpContent
        ///     *粗略的分为两种模式  视野滚动列表和 格子
        ///     <param name="isReinit">是否同样element 也需要重新使用onInitializeElementAction 重新初始化</param>
        /// </summary>
        public virtual void Init(string elementPrefabResourcePath,
            int dataCount,
            Action<GameObject, int> onInitializeElementAction,
            Action<GameObject, int> onDestroyElementAction = null,
            Action setUpdateContentSizeAction = null,
            Func<int, int> getElementIndexFunc = null,
            bool isNeedDestroyWhenDespawn = false,
            Func<int, Vector3> getElementLocalPositionFunc = null,
            bool isReinit = false
        )
        {
            // Without Content or a prefab path nothing can be spawned, so the call only logs and
            // stops.
            if (null == Content || string.IsNullOrEmpty(elementPrefabResourcePath))
            {
                LogManager.LogError("异常:请检测<", gameObject.name, ">对象上UIWarpContent对应Content、elementPrefabResourcePath 是否存在值....", Content, "__",
                    elementPrefabResourcePath);
                return;
            }

            // Full rebuild when forced, on the first call (no pool yet), or when the prefab path
            // differs from the current pool's name; otherwise the light path below keeps the
            // existing elements.
            if (isReinit || _elementPrefabPool == null || !elementPrefabResourcePath.Equals(_elementPrefabPool.Name))
            {
                // Reset despawns the old elements and clears the listeners before the new
                // callbacks are bound.
                Reset();
                if (getElementLocalPositionFunc != null)
                {
                    // A null argument keeps any earlier position function.
                    GetElementLocalPositionFunc = getElementLocalPositionFunc;
                }

                SetUpdateContentSizeAction = setUpdateContentSizeAction;


                // Clearing first means repeated Init calls do not stack listeners.
                OnInitializeElementSignal.RemoveAllListeners();
                OnInitializeElementSignal.AddListener(onInitializeElementAction);
                // 可能为空以及避免重复绑定
                if (onDestroyElementAction != null)
                {
                    // With a null destroy callback the signal stays empty after Reset, so recycled
                    // elements notify no one.
                    OnDestroyElementSignal.RemoveAllListeners();
                    OnDestroyElementSignal.AddListener(onDestroyElementAction);
                }

                // The seventh Init argument is passed here to pool creation.
                _elementPrefabPool = ManagerMediator.PrefabPoolManager.NewPrefabPool(elementPrefabResourcePath, null, null, null,
                    isNeedDestroyWhenDespawn);
                // DataCount must be set before layout, because the creation loops read it.
                SetDataCount(dataCount);

                // 轴心对齐
                if (_isAlignCenter)
                {
                    AlignCenter();
                }

                // 是否是一个接着一个的生成
                if (IsDelayShowOneByOne)
                {
                    DelaySetUpdateRectElement(FocusLineIndex);
                }
                else
                {
                    SetUpdateRectElement(FocusLineIndex);
                }

                // Focus runs after creation has only been started, since creation is asynchronous.
                FucusCenter(FocusLineIndex);
            }
            else
            {
                // The light path reuses live elements: it updates the count, fills gaps from the
                // current scroll index, then re-dispatches initialisation so the existing elements
                // show new data.
                SetDataCount(dataCount);
                SetUpdateRectElement(GetCurrentScrollDataIndex());
                RefreshAll();
            }
        }

        /// <summary>
        /// Coroutine that starts a layout pass, then waits frame by frame until the live element
        /// count reaches DataCount.
        /// </summary>
        public IEnumerator RefreshUIContent()
        {
            SetUpdateRectElement(GetCurrentScrollDataIndex());
            while (ActiveElements.Count < DataCount)
            {
                yield return null;
            }
        }

        // 设置轴心和对齐方式
        protected virtual void AlignCenter()
        {
        }


        // 添加元素
        // addDataCount 添加元素的个数
        public virtual void AddElements(int addDataCount = 1)
        {
            if (addDataCount <= 0)
            {
                return;
            }

            // The base version only resizes the content and does not change DataCount.
            SetUpdateContentSize();
        }


        // 聚焦
        // lineIndex  行元素索引
        protected virtual void FucusCenter(int lineIndex)
        {
        }


        // 获取当前滚动列表的显示一个数据索引
        //  例如：显示第三行的时候，其对应的其实数据索引为 0 
        protected virtual int GetCurrentScrollDataIndex()
        {
            // The base has no scrolling, so layout always starts at index 0.
            return 0;
        }

        #endregion

        // 清理错误：
        public virtual void Reset()
        {
            // Listeners are removed first, so the destroy dispatch from DataIndex = -1 below
            // reaches no listener.
            OnInitializeElementSignal.RemoveAllListeners();
            OnDestroyElementSignal.RemoveAllListeners();
            ActiveElements.ForEach(delegate(UIContentElement item)
            {
                if (null != item)
                {
                    item.DataIndex = -1;
                    _elementPrefabPool.Despawn(item.gameObject);
                }
            });
            ActiveElements.Clear();
            DataCount = 0;
            _dataIndexs.Clear();
            // Invalidates creation coroutines that are still waiting on a spawn.
            ++_resetVersion;
        }

        // 销毁所有对象
        public void OnDestroyAllElements()
        {
            // Only notifies listeners; the elements are not despawned or removed.
            foreach (UIContentElement t in ActiveElements)
            {
                OnDestroyElementSignal.Dispatch(t.gameObject, t.DataIndex);
            }
        }

        private void OnDestroy()
        {
            // Same recycling as Reset, but it checks the pool for null and then deletes the pool
            // itself.
            ActiveElements.ForEach(delegate(UIContentElement item)
            {
                if (null != item)
                {
                    item.DataIndex = -1;
                    if (_elementPrefabPool != null)
                    {
                        _elementPrefabPool.Despawn(item.gameObject);
                    }
                }
            });
            ManagerMediator.PrefabPoolManager.DeletePrefabPool(_elementPrefabPool);
            _elementPrefabPool = null;
        }

        public void RefreshAll()
        {
            // Re-sends the initialisation signal for every live element with its current data
            // index.
            foreach (UIContentElement t in ActiveElements)
            {
                OnInitializeElementSignal.Dispatch(t.gameObject, t.DataIndex);
            }
        }

        //刷新数据
        public virtual void Refresh(int dataIndex)
        {
            // Assumes ActiveElements holds consecutive data indices from the start index: start 10
            // and dataIndex 12 refresh ActiveElements[2]; indices outside the live range are
            // ignored.
            int startIndex = CalcStartDataIndex();
            if (dataIndex < startIndex || dataIndex - startIndex >= ActiveElements.Count)
            {
                return;
            }

            OnInitializeElementSignal.Dispatch(ActiveElements[dataIndex - startIndex].gameObject, dataIndex);
        }

        // 根据数据索引获得element对象
        public virtual UIContentElement GetByDataIndex(int dataIndex)
        {
            // Linear scan by DataIndex, returning null when nothing matches.
            if (ActiveElements == null || ActiveElements.Count <= 0)
            {
                return null;
            }

            for (int i = 0; i < ActiveElements.Count; ++i)
            {
                if (ActiveElements[i].DataIndex == dataIndex)
                {
                    return ActiveElements[i];
                }
            }

            return null;
        }

        protected bool IsExistDataByDataIndex(int dataIndex)
        {
            return null != GetByDataIndex(dataIndex);
        }

        public virtual Vector3 GetLocalPositionByDataIndex(int dataIndex)
        {
            // Without a position function every element sits at the origin.
            if (null == GetElementLocalPositionFunc)
            {
                return Vector3.zero;
            }
            return GetElementLocalPositionFunc(dataIndex);
        }

        protected void SetDataCount(int count)
        {
            // An unchanged count skips the content resize.
            if (DataCount == count)
            {
                return;
            }
            DataCount = count;
            SetUpdateContentSize();
        }

        protected virtual int CalcStartDataIndex()
        {
            return 0;
        }

        protected virtual int CalcEndDataIndex()
        {
            return 0;
        }

        // 是否隔一下再进行设定
        protected virtual void DelaySetUpdateRectElement(int scrollPerLineIndex)
        {
            if (scrollPerLineIndex < 0)
            {
                return;
            }

            // Starts one coroutine per data index at once, with no existence check;
            // CreateElementAsync drops indices that are already being created.
            int needCreateElementCount = DataCount;
            for (int i = 0; i < needCreateElementCount; ++i)
            {
                if (i < DataCount)
                {
                    ContextEntranceUtils.StaticStartCoroutine(CreateElementAsync(i, null));
                }
            }
        }

        protected virtual void SetUpdateRectElement(int scrollPerLineIndex)
        {
            if (scrollPerLineIndex < 0)
            {
                return;
            }

            // Equals min(Count, DataCount), so surplus entries are trimmed from the end: with 8
            // live elements and DataCount 5 it removes positions 7 to 5; with 3 live and 5 data
            // the range 3..2 is empty.
            int maxRemoveIndex = ActiveElements.Count - Math.Max(ActiveElements.Count - DataCount, 0);
            ElementRemove(maxRemoveIndex, ActiveElements.Count - 1);

            int needCreateElementCount = DataCount;
            for (int i = 0; i < needCreateElementCount; ++i)
            {
                // Only missing indices are created, which leaves existing elements and their state
                // in place.
                if (!IsExistDataByDataIndex(i))
                {
                    ContextEntranceUtils.StaticStartCoroutine(CreateElementAsync(i, null));
                }
            }
        }

        // 异步等待预制件创建完成
        public virtual IEnumerator WaitForSetUpdateRectElementAsync()
        {
            // Polls once per frame until each index in [start, end) below DataCount has an element
            // with a Transform; with the base bounds (0, 0) it finishes at once.
            int startDataIndex = CalcStartDataIndex();
            int endDataIndex = CalcEndDataIndex();
            while (true)
            {
                bool isCompleted = true;
                for (int i = startDataIndex; i < endDataIndex; ++i)
                {
                    if (i < DataCount)
                    {
                        UIContentElement element = GetByDataIndex(i);
                        if (null == element || null == element.Transform)
                        {
                            isCompleted = false;
                            break;
                        }
                    }
                }

                if (isCompleted)
                {
                    break;
                }

                yield return null;
            }
        }

        // 获得一个元素对象
        // 在创建
        // 需要进行一次初始化，UI数据的初始化与位置的初始化
        //  completeAction 为创建完成时的回调
        protected virtual IEnumerator CreateElementAsync(int dataIndex, Action<UIContentElement> completeAction = null)
        {
            // An index already in flight is skipped, so concurrent layout passes cannot spawn two
            // elements for it.
            if (_dataIndexs.Contains(dataIndex))
            {
                // 防止创建相同对象
                yield break;
            }

            _dataIndexs.Add(dataIndex);
            // Captured before the spawn so a Reset during the wait can be detected, and the child
            // can be returned to the pool it came from.
            int resetVersion = _resetVersion;
            PrefabPool pool = _elementPrefabPool;

            // 先创建格子
            GameObject child = null;
            yield return AddChildAsync(Content, delegate(GameObject go)
            {
                child = go;
            });

            // A Reset happened while this coroutine was waiting, so the spawned child is despawned
            // rather than added.
            if (resetVersion != _resetVersion)
            {
                if (null != child && null != pool)
                {
                    pool.Despawn(child);
                }
                yield break;
            }

            if (null == child)
            {
                LogManager.LogError("添加元素失败");
                yield break;
            }

            UIContentElement element = child.GetComponent<UIContentElement>();
            if (null == element)
            {
                // Prefabs without the component get one attached.
                element = AutoInjectUI.TouchAutoInjectUI<UIContentElement>(child);
            }
            // WrapContent must be set before DataIndex, because the DataIndex setter uses it to
            // position the element and dispatch the initialise signal.
            element.WrapContent = this;
            element.DataIndex = dataIndex;

            // 修改底板 
            if (IsFixCut || IsDynamicCut)
            {
                RectTransformHelper.SetElementMask(element.gameObject, true);
            }


            // 是否是第一个
            if (ActiveElements.Count > 0 && element.DataIndex < ActiveElements[0].DataIndex)
            {
                // 改到首位
                ActiveElements.Insert(0, element);
                // The sibling order follows the list, so the lowest data index is drawn first.
                element.RectTransform.transform.SetAsFirstSibling();
            }
                // 是否应该处在第二位置
            else if (ActiveElements.Count > 1 &&
                     element.DataIndex >= ActiveElements[0].DataIndex &&
                     element.DataIndex < ActiveElements[1].DataIndex)
            {
                // 改为第一位
                ActiveElements.Insert(1, element);
                // Places it right after the current first element in the hierarchy.
                element.RectTransform.transform.SetSiblingIndex(ActiveElements[0].transform.GetSiblingIndex() + 1);
            }
            else
            {
                // Scans back from the end for the sorted slot: with live indices [2, 5, 9], a new
                // 7 stops at slot 2, giving [2, 5, 7, 9].
                int insertIndex = ActiveElements.Count;
                while (insertIndex > 0 && ActiveElements[insertIndex - 1].DataIndex > element.DataIndex)
                {
                    --insertIndex;
                }
                ActiveElements.Insert(insertIndex, element);
                // Sibling order is only adjusted for a middle insert; an appended element keeps
                // the sibling position the spawn gave it.
                if (insertIndex > 0 && insertIndex < ActiveElements.Count - 1)
                {
                    element.RectTransform.transform.SetSiblingIndex(ActiveElements[insertIndex - 1].transform.GetSiblingIndex() + 1);
                }
            }

            // Creation is finished, so a later request for this index can proceed.
            _dataIndexs.Remove(dataIndex);

            completeAction?.Invoke(element);
        }

        // 删除不在视野范围内的元素对象
        protected virtual void ElementRemove(int startDataIndex, int endDataIndex)
        {
            // Walks backwards because DeleteElement removes by list position, and removing from
            // the end keeps the lower positions valid.
            for (int i = endDataIndex; i >= startDataIndex; --i)
            {
                DeleteElement(i);
            }
        }

        // 删除element
        // elementIndex  为元素对象的当前整体区域中的格子索引 范围为 0 ～ ActiveElements.Count - 1
        protected virtual void DeleteElement(int elementIndex)
        {
            // Positions outside the list are ignored.
            if (elementIndex < 0 || elementIndex >= ActiveElements.Count)
            {
                return;
            }

            UIContentElement element = ActiveElements[elementIndex];
            // Setting -1 goes through the element's setter, which dispatches the destroy signal
            // before the object goes back to the pool.
            element.DataIndex = -1;
            _elementPrefabPool.Despawn(element.gameObject);
            ActiveElements.Remove(element);
        }

        protected virtual void SetUpdateContentSize()
        {
            if (SetUpdateContentSizeAction != null)
            {
                SetUpdateContentSizeAction();
            }
            else
            {
                // The base GetContentSize returns the current size, so this only has an effect
                // when a subclass overrides it.
                Content.sizeDelta = GetContentSize();
            }
        }

        protected virtual Vector2 GetContentSize()
        {
            return Content.sizeDelta;
        }

        // 创建一个子对象,返回goPrefab对象
        protected IEnumerator AddChildAsync(Transform parent, Action<GameObject> completeAction)
        {
            if (null == parent)
            {
                LogManager.LogError("异常。UIWarpContent.cs addChild(goPrefab = null  || parent = null)");
                yield break;
            }

            // Spawning waits until Init has created the pool.
            while (null == _elementPrefabPool)
            {
                yield return null;
            }

            yield return _elementPrefabPool.SpawnAsync(true, parent: parent, action: delegate(GameObject go)
            {
                if (null == go)
                {
                    LogManager.LogError("异常。UIWarpContent.cs addChild(goPrefab = null  || parent = null)");
                    return;
                }

                // The new child takes the parent's layer so it renders with the rest of the UI;
                // completeAction is only called for a non-null object, so a failed spawn leaves
                // the caller's child null.
                go.layer = parent.gameObject.layer;
                completeAction(go);
            });
        }

        // 删除指定的元素
        public void DeleteElementByIndex(int elementIndex)
        {
            if (elementIndex < 0 || elementIndex >= ActiveElements.Count)
            {
                return;
            }

            UIContentElement element = ActiveElements[elementIndex];
            // Unlike DeleteElement, the scale is zeroed before recycling.
            element.transform.localScale = new Vector3(0, 0, 0);
            element.DataIndex = -1;
            _elementPrefabPool.Despawn(element.gameObject);
            ActiveElements.Remove(element);
        }
    }
}
