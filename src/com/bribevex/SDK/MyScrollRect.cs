/*
 * Makes a ScrollRect ignore drags while more than one finger is down, and restarts the drag when
 * the fingers drop back to one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace com.bribevex.SDK
{
    public class MyScrollRect : ScrollRect
    {
        /// <summary>
        /// 单挑拉动，解决双指松开第二个手指本方法会自动掉起问题
        /// </summary>
        int touchNum = 0;

        /// <setting>开始拖拽</setting>
        public override void OnBeginDrag(PointerEventData eventData)
        {
            if (Input.touchCount > 1)
            {
                return;
            }

            base.OnBeginDrag(eventData);
        }

        /// <setting>拖拽</setting>
        public override void OnDrag(PointerEventData eventData)
        {
            if (Input.touchCount > 1)
            {
                // Records that several fingers were down, so the next single-finger drag event is
                // treated as a resume.
                touchNum = Input.touchCount;
                return;
            }

            if (Input.touchCount == 1 && touchNum > 1)
            {
                touchNum = Input.touchCount;
                // Beginning the drag again from the current pointer keeps the content from jumping
                // by the distance moved during the multi-touch.
                base.OnBeginDrag(eventData);
                return;
            }

            base.OnDrag(eventData);
        }
    }
}
