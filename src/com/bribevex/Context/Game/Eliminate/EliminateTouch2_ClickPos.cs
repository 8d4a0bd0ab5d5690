using UnityEngine;

namespace com.bribevex.Context.Game.Eliminate
{
    public partial class EliminateTouch2
    {
        /// <summary>
        /// 按下时的屏幕坐标
        /// </summary>
        public Vector3 ClickPos;
    }
}
