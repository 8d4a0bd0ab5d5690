/*
 * Makes a UI element that can be dragged and dropped onto another element of the same kind, with
 * each element identified by the index given to Init. One static field records the element being
 * dragged, so every instance can see the drag source. OnBeginDrag checks the optional eligibility
 * predicate, then marks this element as the source and places a copy of the template under the
 * dragging panel. OnDrag keeps moving that copy to the pointer. OnDrop on the element under the
 * pointer reports the source and target indices, and OnEndDrag destroys the copy and clears the
 * shared field. Pointer enter and exit swap the background between two sprites.
 */
using System;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    public class UIDragAndDropObject : EventTriggerListener
    {
        public int Index { get; private set; }

        /// <summary>
        /// Shared by all instances and set only on an accepted begin drag. OnDrop on another
        /// instance reads it, and OnEndDrag clears it, so only one drag is tracked at a time.
        /// </summary>
        static UIDragAndDropObject _draggingObject;

        RectTransform _panelRectTransform;

        Image _background;

        public Vector2 StartPosition { get; private set; }

        public Vector2 DragOffset { get; private set; }

        /// <summary>
        /// Both ids start as the enum's invalid value, so OnPointerEnter and OnPointerExit skip the
        /// sprite swap until Init supplies defined ids.
        /// </summary>
        SpriteId _enterSpriteId = TypeUtils.GetEnumInvalid<SpriteId>();
        SpriteId _exitSpriteId = TypeUtils.GetEnumInvalid<SpriteId>();

        GameObject _dragGO;

        Action<int, PointerEventData> _beginDragAction;
        Action<int, PointerEventData> _dragAction;
        Action<int, PointerEventData> _endDragAction;
        Action<int, int> _dragAndDropAction;
        Func<int, bool> _isDragAndDropFunc;
        bool isShowDragGo;

        GameObject _draggingGO;
        
        /// <summary>
        /// Scale given to the dragged copy; at 1 it keeps the template's size.
        /// </summary>
        const float _dragScale = 1f;

        /// <summary>
        /// Must run before any drag event. dragGO is the template that is copied for the drag.
        /// isShowDrag decides whether that template stays visible while its copy follows the
        /// pointer.
        /// </summary>
        public void Init(int index, RectTransform draggingPanelRectTransform, Image background, SpriteId enterSpriteId, SpriteId exitSpriteId, GameObject dragGO, Action<int, int> dragAndDropAction, Func<int, bool> isDragAndDropFunc = null, Action<int, PointerEventData> beginDragAction = null, Action<int, PointerEventData> dragAction = null, Action<int, PointerEventData> endDragAction = null, bool isShowDrag = false)
        {
            Index = index;
            _panelRectTransform = draggingPanelRectTransform;
            _background = background;
            _enterSpriteId = enterSpriteId;
            _exitSpriteId = exitSpriteId;
            _dragGO = dragGO;
            _dragAndDropAction = dragAndDropAction;
            _isDragAndDropFunc = isDragAndDropFunc;
            _beginDragAction = beginDragAction;
            _dragAction = dragAction;
            _endDragAction = endDragAction;
            isShowDragGo = isShowDrag;
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            // A drag without a press is ignored, and StartPosition is left unchanged.
            if (!InputDevice.Instance.IsPress())
            {
                return;
            }

            StartPosition = eventData.position;
            base.OnBeginDrag(eventData);

            // When the predicate refuses, the base events have already fired but no element is
            // marked as the source, so later OnDrag and OnDrop calls return early.
            if ((null != _isDragAndDropFunc) && (!_isDragAndDropFunc(Index)))
            {
                return;
            }
            _draggingObject = this;

            _beginDragAction?.Invoke(Index, eventData);

            if (null != _dragGO)
            {
                // The copy is parented to the dragging panel so SetDraggedPosition can place it in
                // that panel's plane. It is put on the UI layer so the UI camera renders it.
                _draggingGO = GameObjectHelper.Instantiate(_dragGO, _panelRectTransform);
                _draggingGO.transform.localScale = Vector3.one * _dragScale;

                GameObjectHelper.SetLayer(_draggingGO, GameLayerId.UI);

                // With isShowDragGo false the template hides while its copy moves; OnEndDrag shows
                // it again.
                GameObjectHelper.SetActiveSilent(_dragGO, isShowDragGo);
            }
        }

        public override void OnDrag(PointerEventData eventData)
        {
            if (!InputDevice.Instance.IsPress())
            {
                return;
            }

            // Example: a press at (100,200) with the pointer now at (130,180) gives a DragOffset
            // of (30,-20).
            DragOffset = eventData.position - StartPosition;

            if (null == _draggingObject)
            {
                return;
            }

            // The predicate is asked again on every move, so an element that becomes ineligible
            // partway through stops moving the copy.
            if((null != _isDragAndDropFunc) && (!_isDragAndDropFunc(Index)))
            {
                return;
            }

            _dragAction?.Invoke(Index, eventData);

            base.OnDrag(eventData);
            SetDraggedPosition(eventData);
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);

            if (null == _draggingObject)
            {
                return;
            }

            // Reports the source's index, taken from the shared field.
            _endDragAction?.Invoke(_draggingObject.Index, eventData);

            if (null != _draggingObject._draggingGO)
            {
                TransformHelper.SetParentSilent(_draggingObject._draggingGO.transform, null);
                GameObjectHelper.Destroy(_draggingObject._draggingGO.gameObject);
            }

            _draggingObject._draggingGO = null;

            if (null != _dragGO)
            {
                GameObjectHelper.SetActiveSilent(_draggingObject._dragGO, true);
            }
            // In Unity's event order OnDrop is delivered before OnEndDrag, so the drop target
            // still sees the source before this line clears it.
            _draggingObject = null;

            if (null != _background)
            {
                RSpriteLoader.SetSprite(_background, _exitSpriteId);
            }
        }

        public override void OnDrop(PointerEventData eventData)
        {
            base.OnDrop(eventData);

            if (null == _draggingObject)
            {
                return;
            }

            // Passes (source index, this index). Dropping onto the source itself gives two equal
            // indices.
            _dragAndDropAction?.Invoke(_draggingObject.Index, Index);
        }

        public override void OnPointerEnter(PointerEventData data)
        {
            if ((null == _background) || (!_enterSpriteId.IsEnumDefined()))
            {
                return;
            }

            RSpriteLoader.SetSprite(_background, _enterSpriteId);
        }

        public override void OnPointerExit(PointerEventData data)
        {
            if ((null == _background) || (!_exitSpriteId.IsEnumDefined()))
            {
                return;
            }

            RSpriteLoader.SetSprite(_background, _exitSpriteId);
        }

        void SetDraggedPosition(PointerEventData eventData)
        {
            if ((null == _draggingObject) || (null == _draggingGO) || (null == _panelRectTransform))
            {
                return;
            }

            // Projects the screen point onto the panel's plane using the press camera. If the
            // projection fails, the copy stays where it was. The copy takes the panel's rotation
            // so it lies flat with the panel.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(_panelRectTransform, eventData.position, eventData.pressEventCamera, out Vector3 globalMousePossition))
            {
                _draggingGO.transform.position = globalMousePossition;
                _draggingGO.transform.rotation = _panelRectTransform.rotation;
            }
        }
    }
}
