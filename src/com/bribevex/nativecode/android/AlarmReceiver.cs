/*
 * Forwards alarm requests to a Java class through the static agent. StartAlarm passes label, delay
 * in seconds, daily-repeat flag and type in that order, ClearAlarm passes none, and both do
 * nothing in the editor.
 */
using UnityEngine;

namespace com.bribevex.nativecode.android
{
    /// <summary>
    /// 调用android闹钟类 用于设置push通知
    /// </summary>
    public class AlarmReceiver : JavaClassStaticAgent<AlarmReceiver>
    {
        protected override string JavaClassName
        {
            get
            {
                return "com.dallezo.unitynativecode.notification.AlarmReceiver";
            }
        }

        public static void StartAlarm(string label, int secondsFromNow, bool isRepeatDay, int type)
        {
            Singleton.CallStatic("startAlarm", label, secondsFromNow, isRepeatDay, type);
        }

        public static void ClearAlarm()
        {
            Singleton.CallStatic("clearAlarm");
        }
    }
}
