using UnityEngine;

namespace com.bribevex.SDK
{
    public sealed partial class ScreenDevice
    {
        // 默认显示分辨率(设计分辨率)
        public Vector2 DatumResolution { get; private set; }
    }
}
