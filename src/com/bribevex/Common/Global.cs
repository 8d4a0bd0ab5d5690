using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 全局常用值
    /// </summary>
    public static class Global
    {
        public static readonly Vector3 s_DefaultScale = Vector3.one;
        public static readonly Quaternion s_ZeroRotation = Quaternion.identity;
        public static readonly Quaternion s_BornRotation = Quaternion.identity;
        /// <summary>
        /// White with zero alpha, for fading out without changing the tint.
        /// </summary>
        public static readonly Color ColorTransparencyWhite = new Color(1f, 1f, 1f, 0f);
    }
}
