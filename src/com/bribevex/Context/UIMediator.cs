/*
 * Base for UI mediators that route clicks through a dictionary from listener to action. Subclasses
 * fill both dictionaries before calling base.OnRegister. That call expands each listener array
 * into one entry per listener, and OnClick looks up the clicked listener and runs its action.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using UnityEngine.EventSystems;

namespace com.bribevex.Context
{
    /// <summary>
    /// UI中介类
    /// </summary>
    public abstract class UIMediator : MediatorBase
    {
        protected IDictionary<EventTriggerListener, System.Action> ViewEventTriggerActions;
        protected IDictionary<EventTriggerListener[], System.Action<int>> ArrayViewEventTriggerActions;


        /// <summary>
        /// 在必要的时候调用 如果没有数组事件则无需调用
        /// </summary>
        public override void OnRegister()
        {
            if (ArrayViewEventTriggerActions == null)
            {
                return;
            }

            if (ViewEventTriggerActions == null)
            {
                LogManager.LogError("ViewEventTriggerActions is null\n" +
                                    "1、base.OnRegister() 调用在 ViewEventTriggerActions " +
                                    " 和 ArrayViewEventTriggerActions 实例化之后\n" +
                                    "2、如果只实例化 ArrayViewEventTriggerActions ，请也实例化ViewEventTriggerActions");
                return;
            }

            // Example: an array of three listeners with action A adds three entries, and clicking
            // the third calls A(2).
            foreach (var kv in ArrayViewEventTriggerActions)
            {
                for (int i = 0; i < kv.Key.Length; i++)
                {
                    // Copying the loop values gives each closure its own index; capturing i
                    // directly would make every entry see its final value.
                    var lDic = kv;
                    int li = i;
                    // Add rejects a key already present, so a listener must not appear twice
                    // across the dictionaries.
                    ViewEventTriggerActions.Add(kv.Key[i], () =>
                    {
                        lDic.Value(li);
                    });
                }
            }
        }

        protected virtual void OnDestroy()
        {
            OnRemove();
        }

        public virtual void CloseUI()
        {
            OnRemove();
            // Destroy later triggers OnDestroy, which calls OnRemove again, so overrides must
            // tolerate two calls.
            UnityEngine.Object.Destroy(gameObject);
        }

        /// <summary>
        /// 点击回调，在使用addListener绑定后该回调会收到相应的通知
        /// </summary>
        /// <param name="eventTriggerListener">被点击的组件</param>
        protected virtual void OnClick(EventTriggerListener eventTriggerListener)
        {
            // Listeners without an entry are ignored, and a null action is skipped.
            if (!ViewEventTriggerActions.TryGetValue(eventTriggerListener, out var callback))
            {
                return;
            }

            callback?.Invoke();
        }
    }
}
