using UnityEngine;

namespace com.bribevex.Context.Game.Eliminate
{
    public partial class EliminateTouch
    {
        /// <summary>
        /// 按下时的屏幕坐标
        /// </summary>
        public Vector3 ClickPos;
    }
}
