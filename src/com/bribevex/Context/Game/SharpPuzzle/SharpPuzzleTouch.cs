/*
 * Passes pointer events to the main view for one pointer at a time. A down records that pointer's
 * id; drag and up go through only for the same id, and up clears it. All three are ignored while
 * GameState is Auto.
 */
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.EventSystems;


namespace com.bribevex.Context.Game.SharpPuzzle
{
    public partial class SharpPuzzleTouch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        /// <summary>
        /// -1 means no pointer is held.
        /// </summary>
        private int _pointerId = -1;

        public SharpPuzzleMainUIView SharpPuzzleMainUIView;

        Vector2 ScreenCenterPos()
        {
            // Uses integer division, so a width of 1081 gives an x of 540.
            return new Vector2(Screen.width / 2, Screen.height / 2);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            
            // A second finger is ignored while the first is held.
            if (_pointerId != -1 || Singleton<SharpPuzzleModel>.Instance.CurrentSharpPuzzleData.GameState == GameState.Auto)
                return;
            
            _pointerId = eventData.pointerId;
            ClickPos = Input.mousePosition;
            SharpPuzzleMainUIView.OnPointerDown(eventData);
        }
     
        public void OnPointerUp(PointerEventData eventData)
        {
            // An up from any other pointer leaves the held id unchanged.
            if (_pointerId != eventData.pointerId || Singleton<SharpPuzzleModel>.Instance.CurrentSharpPuzzleData.GameState == GameState.Auto)
                return;
            
            _pointerId = -1;
            
            SharpPuzzleMainUIView.OnPointerUp(eventData);
        }
     
        public void OnDrag(PointerEventData eventData)
        {
            if (_pointerId != eventData.pointerId || Singleton<SharpPuzzleModel>.Instance.CurrentSharpPuzzleData.GameState == GameState.Auto)
                return;

            SharpPuzzleMainUIView.OnDrag(eventData);
        }

    }
}
