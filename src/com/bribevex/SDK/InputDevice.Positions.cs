using UnityEngine;

namespace com.bribevex.SDK
{
    public sealed partial class InputDevice
    {
        //上一帧拖动时的屏幕位置
        private Vector2 _lastPosition;

        //最近一次按下时的屏幕位置
        private Vector2 _lastDownPosition;
    }
}
