/*
 * A MonoBehaviour base that fills its [AutoUIInject] fields once through the shared
 * AutoUIInjectFactory and then calls OnRegister for subclass setup. Clicks from bound
 * EventTriggerListeners come back through OnClick. OnClick looks up the clicked object's listener
 * in ViewEventTriggerActions and runs the mapped action. TouchAutoInjectUI gets or adds a
 * component and makes sure it has been injected.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.EventSystems;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 可自动注入 [AutoUIInject] 字段的UI组件，点击经 ViewEventTriggerActions 分发
    /// </summary>
    public class AutoInjectUI : MonoBehaviour, IAutoInjectUI
    {
        /// <summary>
        /// Lets InjectOnce run once, so repeated gets or adds never rebind fields or call
        /// OnRegister twice.
        /// </summary>
        private bool _isInjected;
        private RectTransform _rectTransform;

        /// <summary>
        /// Subclasses fill this map. A listener with no entry, or one mapped to null, ignores the
        /// click.
        /// </summary>
        protected IDictionary<EventTriggerListener, Action> ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>();

        public Transform Transform
        {
            get { return transform; }
        }

        public RectTransform RectTransform
        {
            // Caches the lookup. Unity's null check treats a destroyed component as missing, so
            // the component is fetched again in that case.
            get { return null != _rectTransform ? _rectTransform : (_rectTransform = GetComponent<RectTransform>()); }
        }

        public void OnClick(GameObject go, PointerEventData eventData)
        {
            if (null == go || null == ViewEventTriggerActions)
            {
                return;
            }
            var listener = go.GetComponent<EventTriggerListener>();
            Action action;
            if (null != listener && ViewEventTriggerActions.TryGetValue(listener, out action) && null != action)
            {
                action();
            }
        }

        /// <summary>
        /// 字段注入完成后调用
        /// </summary>
        protected virtual void OnRegister()
        {
        }

        public void InjectOnce()
        {
            if (_isInjected)
            {
                return;
            }
            // Set before injecting, so a field that resolves back to this component re-enters,
            // returns at once and does not recurse.
            _isInjected = true;
            Singleton<AutoUIInjectFactory>.Instance.GetUIInject(this);
            OnRegister();
        }

        public static T TouchAutoInjectUI<T>(GameObject go) where T : AutoInjectUI
        {
            return TouchAutoInjectUI(go, typeof(T)) as T;
        }

        public static Component TouchAutoInjectUI(GameObject go, Type type)
        {
            if (null == go || null == type)
            {
                return null;
            }
            var component = go.GetComponent(type);
            if (null == component)
            {
                component = go.AddComponent(type);
            }
            var autoInjectUI = component as AutoInjectUI;
            if (null != autoInjectUI)
            {
                autoInjectUI.InjectOnce();
            }
            return component;
        }
    }
}
