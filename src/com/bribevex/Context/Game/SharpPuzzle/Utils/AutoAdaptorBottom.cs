/*
 * On Awake, shifts this RectTransform down by half of how far the UI height exceeds 1280. For
 * example, a height of 1600 moves it down 160 units, and a shorter UI moves it up.
 */
using UnityEngine;


namespace com.bribevex.Context.Game.SharpPuzzle.Utils
{
    public class AutoAdaptorBottom : MonoBehaviour
    {
        public bool IsSingleDirection;

        void Awake()
        {
            var size = ManagerMediator.ScreenDevice.GetUISize(IsSingleDirection);
            var rectTransform = this.GetComponent<RectTransform>();
            var yOffset = (size.y - GameConst.resolutionHeight) / 2;

            rectTransform.localPosition = rectTransform.localPosition - new Vector3(0, yOffset, 0);
        }
    }
}
