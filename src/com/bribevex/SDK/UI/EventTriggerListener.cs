/*
 * Relays EventTrigger callbacks to per-event delegates, passing the owning GameObject along.
 * Clicks are let through only while InputDevice.Instance.IsClicked() is true, and begin-drag and
 * drag events only while it is false. A drag event with no delegate assigned is forwarded to a
 * scroll-view content component. That component is found on this object, or else on the first
 * raycast hit carrying one. The last content used is kept in a static field shared by every
 * listener, so a drag can still be ended after the pointer has left it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
// ReSharper disable InconsistentNaming
// ReSharper disable once CheckNamespace

namespace com.bribevex.SDK.UI
{
    public class EventTriggerListener : EventTrigger
    {
        public delegate void PointerDelegate(GameObject go, PointerEventData eventData);

        public delegate void BaseDelegate(GameObject go, BaseEventData eventData);

        public PointerDelegate OnClickDelegate;
        public PointerDelegate OnMorePointClickDelegate;
        public PointerDelegate OnEnterDelegate;
        public PointerDelegate OnExitDelegate;
        public PointerDelegate OnDownDelegate;
        public PointerDelegate OnUpDelegate;
        public PointerDelegate OnDragDelegate; //按下拖动
        public PointerDelegate OnBeginDragDelegate;
        public PointerDelegate OnInitializePotentialDragDelegate;
        public PointerDelegate OnEndDragDelegate;
        public BaseDelegate OnSelectDelegate;
        public BaseDelegate OnUpdateSelectDelegate;

        /// <summary>
        /// Returns whatever GameObjectHelper.TouchComponent gives for this object. The Transform
        /// overload goes through tr.gameObject.
        /// </summary>
        public static EventTriggerListener Get(GameObject go)
        {
            return GameObjectHelper.TouchComponent<EventTriggerListener>(go);
        }

        public static EventTriggerListener Get(Transform tr)
        {
            return GameObjectHelper.TouchComponent<EventTriggerListener>(tr.gameObject);
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (!InputDevice.Instance.IsClicked())
            {
                return;
            }

            // OnClickDelegate is skipped while two or more touches are down.
            // OnMorePointClickDelegate runs regardless of touch count.
            if (OnClickDelegate != null && Input.touchCount <= 1)
            {
                OnClickDelegate(gameObject, eventData);
            }

            if (null != OnMorePointClickDelegate)
                OnMorePointClickDelegate(gameObject, eventData);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (null != OnDownDelegate) OnDownDelegate(gameObject, eventData);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (null != OnUpDelegate) OnUpDelegate(gameObject, eventData);
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            if (null != OnEnterDelegate) OnEnterDelegate(gameObject, eventData);
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            if (null != OnExitDelegate) OnExitDelegate(gameObject, eventData);
        }

        public override void OnDrag(PointerEventData eventData)
        {
            if (InputDevice.Instance.IsClicked())
            {
                return;
            }
            // With no custom drag handler, the event is handed to the nearest scroll content, so
            // dragging over this element still scrolls the list underneath.
            if (null != OnDragDelegate) OnDragDelegate(gameObject, eventData);
            else RaycastToUIScrollViewContent(eventData, (uiScrollViewContent, tempEventData) => { uiScrollViewContent.ScrollRect.OnDrag(tempEventData); });
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            if (InputDevice.Instance.IsClicked())
            {
                return;
            }
            if (null != OnBeginDragDelegate) OnBeginDragDelegate(gameObject, eventData);
            else RaycastToUIScrollViewContent(eventData, (uiScrollViewContent, tempEventData) => { uiScrollViewContent.ScrollRect.OnBeginDrag(tempEventData); });
        }

        public override void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (null != OnInitializePotentialDragDelegate) OnInitializePotentialDragDelegate(gameObject, eventData);
            else RaycastToUIScrollViewContent(eventData, (uiScrollViewContent, tempEventData) => { uiScrollViewContent.ScrollRect.OnInitializePotentialDrag(tempEventData); });
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            // The true flag lets the end-drag fall back to the remembered content when neither
            // this object nor any raycast hit has one. That way the scroll rect always gets its
            // OnEndDrag, even if the pointer is released elsewhere.
            if (null != OnEndDragDelegate) OnEndDragDelegate(gameObject, eventData);
            else RaycastToUIScrollViewContent(eventData, (uiScrollViewContent, tempEventData) => { uiScrollViewContent.ScrollRect.OnEndDrag(tempEventData); }, true);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            if (null != OnSelectDelegate) OnSelectDelegate(gameObject, eventData);
        }

        public override void OnUpdateSelected(BaseEventData eventData)
        {
            if (null != OnUpdateSelectDelegate) OnUpdateSelectDelegate(gameObject, eventData);
        }

        /// <summary>
        /// A static buffer reused by every listener and cleared before each RaycastAll.
        /// </summary>
        static readonly System.Collections.Generic.List<RaycastResult> s_RaycastResults = new System.Collections.Generic.List<RaycastResult>();

        /// <summary>
        /// Updated on every successful forward. It is read only in forced mode.
        /// </summary>
        private static UIScrollViewContent s_LastUIScrollViewContent = null;

        private void RaycastToUIScrollViewContent(
            PointerEventData eventData,
            System.Action<UIScrollViewContent, PointerEventData> onRaycast,
            bool isFocrceProcess = false)
        {
            // The lookup order is UIScrollViewContent, then UIToggleScrollViewContent, then
            // UIMapScrollViewContent. The ?? and ReferenceEquals tests compare plain references,
            // while the later == null checks use Unity's overloaded equality.
            UIScrollViewContent uiScrollViewContent =
                gameObject.GetComponent<UIScrollViewContent>() ??
                gameObject.GetComponent<UIToggleScrollViewContent>();
            if (ReferenceEquals(uiScrollViewContent, null)) uiScrollViewContent = gameObject.GetComponent<UIMapScrollViewContent>();

            if (null == uiScrollViewContent)
            {
                s_RaycastResults.Clear();
                UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventData, s_RaycastResults);
                for (int i = 0; i < s_RaycastResults.Count; i++)
                {
                    if (null == s_RaycastResults[i].gameObject) continue;
                    UIScrollViewContent uiScrollViewContentTemp =
                        s_RaycastResults[i].gameObject.GetComponent<UIScrollViewContent>() ??
                        s_RaycastResults[i].gameObject.GetComponent<UIToggleScrollViewContent>();
                    if (ReferenceEquals(uiScrollViewContentTemp, null)) uiScrollViewContentTemp = s_RaycastResults[i].gameObject.GetComponent<UIMapScrollViewContent>();
                    uiScrollViewContent = uiScrollViewContentTemp;
                    if (null != uiScrollViewContent) break;
                }
            }

            if (null == uiScrollViewContent)
            {
                // Without a match, a non-forced call does nothing, and a forced one reuses
                // s_LastUIScrollViewContent if one has been set.
                if (!isFocrceProcess || null == s_LastUIScrollViewContent) return;
                uiScrollViewContent = s_LastUIScrollViewContent;
            }

            s_LastUIScrollViewContent = uiScrollViewContent;
            onRaycast(uiScrollViewContent, eventData);
        }
    }
}
