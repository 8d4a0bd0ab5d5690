/*
 * Makes an object clickable through InputDevice's raycast by tagging it ColliderTrigger and
 * enabling its collider as a trigger. InputDevice calls OnClick, which dispatches ClickSignal with
 * this helper.
 */
using System;
using strange.extensions.signal.impl;
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public class PhysicsRaycastHitHelper : MonoBehaviour
    {
        public Signal<PhysicsRaycastHitHelper> ClickSignal = new Signal<PhysicsRaycastHitHelper>();

        /// <summary>
        /// 开关当前gameObject的射线检测
        /// </summary>
        /// <param name="isEnable">是否接受射线检测</param>
        /// <param name="clickAction">检测触发的对应动作</param>
        public void EnableTrigger(bool isEnable, Action<PhysicsRaycastHitHelper> clickAction = null)
        {
            // Listeners are always cleared, so each call replaces the handler and disabling leaves
            // none.
            ClickSignal.RemoveAllListeners();

            if (isEnable)
            {
                ClickSignal.AddListener(clickAction);
                // InputDevice's raycast accepts only colliders with this tag.
                tag = Tag.ColliderTrigger.ToString();
            }
            else
            {
                tag = Tag.Untagged.ToString();
            }

            // Tag and listener are set before this check, so they change even when the object has
            // no Collider.
            Collider collider = GetComponent<Collider>();
            if (null == collider)
            {
                Debug.LogError("没有Collider组件，不接受射线投射");
                return;
            }

            collider.enabled = isEnable;
            collider.isTrigger = isEnable;
        }

        public void OnClick()
        {
            ClickSignal.Dispatch(this);
        }
    }
}
