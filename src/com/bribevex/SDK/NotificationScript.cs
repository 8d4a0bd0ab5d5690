/*
 * A component that, on Awake, subscribes SetNotification to the daily refresh manager's zero
 * observer. SetNotification clears Android alarms through AlarmReceiver and then calls
 * RegisterNotification.
 */
using com.bribevex.Common;
using com.bribevex.nativecode.android;
using System;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class NotificationScript : MonoBehaviour
    {
        private static DateTime GetNearestDateTimeByDayOfWeek(DateTime dateTime, DayOfWeek dayOfWeek)
        {
            while (dateTime < DateTime.Now || dateTime.DayOfWeek != dayOfWeek)
            {
                dateTime = dateTime.AddDays(1);
            }
            return dateTime;
        }

        private void Awake()
        {
            // int.MaxValue is passed as the second argument to AddZeroObserver; what that value
            // means is decided inside DailyRefreshTimeManager.
            ManagerMediator.DailyRefreshTimeManager.AddZeroObserver(SetNotification, int.MaxValue);
        }
        private static void RegisterNotification()
        {
        }
        public static void SetNotification()
        {
            CleanNotification();
            RegisterNotification();
        }

        private static void CleanNotification()
        {
            AlarmReceiver.ClearAlarm();
        }
    }
}
