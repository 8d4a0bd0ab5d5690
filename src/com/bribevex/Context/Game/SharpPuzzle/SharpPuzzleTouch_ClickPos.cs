using UnityEngine;

namespace com.bribevex.Context.Game.SharpPuzzle
{
    public partial class SharpPuzzleTouch
    {
        /// <summary>
        /// 按下时的屏幕坐标
        /// </summary>
        public Vector3 ClickPos;
    }
}
