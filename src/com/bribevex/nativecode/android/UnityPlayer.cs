/*
 * Reads the Unity Android player's static currentActivity field through the agent. The result is
 * null in the editor or when the read fails.
 */
using UnityEngine;

namespace com.bribevex.nativecode.android
{
    /// <summary>
    /// Unity播放器类 用于获取当前Activity的AndroidJavaObject
    /// </summary>
    public class UnityPlayer : JavaClassStaticAgent<UnityPlayer>
    {
        protected override string JavaClassName
        {
            get { return "com.unity3d.player.UnityPlayer"; }
        }

        public static AndroidJavaObject CurrentActivity
        {
            get
            {
                return Singleton.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
    }
}
