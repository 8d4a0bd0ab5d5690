/*
 * Tracks a single pointer on this UI element and forwards its down, drag and up events to the
 * linked EliminateMain2UIView. While one pointer is held, every other pointer is ignored;
 * _pointerId holds the active id, with -1 meaning none.
 */
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.EventSystems;

//移动UI控制组件 
namespace com.bribevex.Context.Game.Eliminate
{
    public partial class EliminateTouch2 : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public EliminateMain2UIView EliminateMain2UIView;

        /// <summary>
        /// 获取屏幕中点
        /// </summary>
        /// <returns></returns>
        private Vector2 ScreenCenterPos()
        {
            return new Vector2(Screen.width / 2, Screen.height / 2);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (_pointerId != -1)
            {
                return;
            }
            _pointerId = eventData.pointerId;
            // ClickPos is taken from Input.mousePosition, not from eventData.position.
            ClickPos = Input.mousePosition;
            EliminateMain2UIView.OnPointerDown(eventData);
        }
       
        public void OnPointerUp(PointerEventData eventData)
        {
            if (_pointerId != eventData.pointerId)
            {
                return;
            }
            _pointerId = -1;
            EliminateMain2UIView.OnPointerUp();
            return;
        }

        /// <summary>
        /// Set on pointer down and reset to -1 on pointer up for the same id; drag and up events
        /// from any other pointer are dropped.
        /// </summary>
        private int _pointerId = -1;
        public void OnDrag(PointerEventData eventData)
        {
            if (_pointerId != eventData.pointerId)
            {
                return;
            }
            EliminateMain2UIView.OnDrag(eventData);
        }
    }
}
