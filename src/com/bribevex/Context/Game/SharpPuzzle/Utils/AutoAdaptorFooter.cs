/*
 * On Awake, puts this RectTransform at y equal to minus half the UI height, with x and z set to 0,
 * which is the bottom edge in its parent's space.
 */
using UnityEngine;
namespace com.bribevex.Context.Game.SharpPuzzle.Utils
{
    public class AutoAdaptorFooter : MonoBehaviour
    {
        public bool IsSingleDirection;

        void Awake()
        {
            var size = ManagerMediator.ScreenDevice.GetUISize(IsSingleDirection);
            var rectTransform = this.GetComponent<RectTransform>();
            
            rectTransform.localPosition = new Vector3(0, -size.y / 2, 0);
        }
    }
}
