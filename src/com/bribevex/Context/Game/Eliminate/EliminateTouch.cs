/*
 * Forwards pointer down, drag and up events to EliminateMainUIView while following only one
 * pointer. A second finger is ignored until the first one is lifted, and drag and up events from
 * any other pointer are dropped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace com.bribevex.Context.Game.Eliminate
{
    public partial class EliminateTouch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        /// <summary>
        /// -1 means no pointer is being tracked.
        /// </summary>
        private int _pointerId = -1;
        public EliminateMainUIView EliminateMainUIView;
        /// <summary>
        /// Integer division is used, so a width of 1081 gives an x of 540.
        /// </summary>
        private Vector2 ScreenCenterPos()
        {
            return new Vector2(Screen.width/ 2, Screen.height / 2);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // A press is ignored while another pointer is still held.
            if (_pointerId != -1)
                return;

            _pointerId = eventData.pointerId;
            // Input.mousePosition is stored here, not the event's own position.
            ClickPos = Input.mousePosition;
            EliminateMainUIView.OnPointerDown(eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (_pointerId != eventData.pointerId)
                return;

            // Frees the slot so the next press is accepted.
            _pointerId = -1;
            EliminateMainUIView.OnPointerUp();
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (_pointerId != eventData.pointerId)
                return;
            EliminateMainUIView.OnDrag(eventData);
        }
    }
}
