/*
 * Enforces daily play limits for unverified and underage players, keeping the day's played
 * seconds, last stop time and end time in GameRecord.System. Start works out the player's status
 * and, if time is limited and still left, loops Tick through TaskQueueManager with a 1f interval.
 * Each Tick adds one second, saves every thirty ticks and recomputes the limit through Refresh;
 * once the limit is reached it stops the loop and opens the anti-addiction UI.
 * RealNameAuthentication checks the ID number's format locally, then asks the Android channel SDK.
 * Only a passed check is saved. Age is derived from the birth date inside the saved ID number.
 */
using System;
using System.Globalization;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 防沉迷: 实名认证(由渠道SDK核验)与游戏时长限制
    /// 未实名玩家每天可玩GuestSecondsPerDay秒, 未成年人每天可玩MinorSecondsPerDay秒且只能在8点到22点之间游戏
    /// 累计时长存在GameRecord.System(TodayOnlineTime/StopTime/EndTime)中
    /// </summary>
    public class AntiAddictionManager
    {
        /// <summary>
        /// Guests get 3600 seconds a day and verified minors 5400 seconds; minors may also only
        /// play from hour 8 up to, but not including, hour 22 of the day.
        /// </summary>
        public const int AdultAge = 18;
        public const int GuestSecondsPerDay = 60 * 60;
        public const int MinorSecondsPerDay = 90 * 60;
        public const int MinorStartHour = 8;
        public const int MinorEndHour = 22;

        private const string SDKClassName = "cn.kx.sdk.UnitySdk";
        private const string CertificationApiName = "getCertificationInfo";
        private const string TickGroupName = "AntiAddictionManager";
        /// <summary>
        /// Ticks between saves; Stop also saves, so at most the seconds since the last save are
        /// unsaved while the loop runs.
        /// </summary>
        private const int SaveIntervalInSeconds = 30;

        private bool _isAuthenticated;
        private bool _isTicking;
        private int _unsavedSeconds;

        /// <summary>
        /// 本次是否是第一次弹出实名认证(第一次可以取消)
        /// </summary>
        public bool IsFirstPopupRealnameAuthentication { get; set; } = true;

        /// <summary>
        /// 当前是否处于防沉迷限制中(今天的可玩时间已用完或不在可玩时段)
        /// </summary>
        public bool IsAntiAddictionState { get; private set; }

        /// <summary>
        /// 可玩到的时间戳(毫秒), 成年人为0
        /// </summary>
        public long EndTime { get; private set; }

        /// <summary>
        /// 按已认证的身份证算出的年龄, 未认证为-1
        /// </summary>
        public int Age
        {
            get { return GetAge(ManagerMediator.GameRecord.System.IdCard, ManagerMediator.SystemTimeManager.ServerTime); }
        }

        /// <summary>
        /// 开始防沉迷计时
        /// </summary>
        /// <param name="isAuthenticated">玩家是否已通过实名认证</param>
        public void Start(bool isAuthenticated)
        {
            // The flag counts only if the saved ID also yields a valid age. For example, passing
            // true with an empty IdCard gives Age -1, and the player is treated as a guest.
            _isAuthenticated = isAuthenticated && Age >= 0;
            Refresh();
            // There are three outcomes. A limited player is stopped and shown the UI. An adult
            // (EndTime 0) needs no tracking. Anyone else starts the loop, and _isTicking keeps
            // repeated Start calls from adding a second loop.
            if (IsAntiAddictionState)
            {
                Stop();
                OpenAntiAddictionUI();
            }
            else if (0 == EndTime)
            {
                Stop();
            }
            else if (!_isTicking)
            {
                _isTicking = true;
                ManagerMediator.TaskQueueManager.LoopAction(Tick, 1f, false, TickGroupName);
            }
        }

        /// <summary>
        /// 实名认证: 先校验身份证号, 再交给渠道SDK核验, 核验通过才保存
        /// </summary>
        public void RealNameAuthentication(string name, string idNumber, Action<bool> callback)
        {
            // The && chain calls the SDK only if the name is non-empty and the ID passes the local
            // checks.
            bool isOk = !string.IsNullOrEmpty(name) && IsValidIdNumber(idNumber, ManagerMediator.SystemTimeManager.ServerTime)
                        && VerifyBySDK(name, idNumber);
            if (isOk)
            {
                var system = ManagerMediator.GameRecord.System;
                system.Name = name;
                // Stored upper-cased, so a lower-case trailing x is saved as X.
                system.IdCard = idNumber.ToUpperInvariant();
                ManagerMediator.GameRecord.SaveSystem();
                _isAuthenticated = true;
                // Recomputes EndTime under the new identity; whether the tick loop runs is not
                // changed here.
                Refresh();
            }
            else
            {
                LogManager.LogWarning("实名认证未通过");
            }
            callback?.Invoke(isOk);
        }

        private void Stop()
        {
            if (_isTicking)
            {
                _isTicking = false;
                ManagerMediator.TaskQueueManager.StopGroup(TickGroupName);
            }
            // Always saves, even when no loop was running.
            ManagerMediator.GameRecord.SaveSystem();
        }

        private void Tick()
        {
            var system = ManagerMediator.GameRecord.System;
            long now = ManagerMediator.SystemTimeManager.ServerTime;
            // The reset comes before the increment, so the first tick of a new day counts as one
            // second for that day.
            ResetIfNewDay(now);
            system.TodayOnlineTime++;
            system.StopTime = now;
            if (++_unsavedSeconds >= SaveIntervalInSeconds)
            {
                _unsavedSeconds = 0;
                ManagerMediator.GameRecord.SaveSystem();
            }
            Refresh();
            if (IsAntiAddictionState)
            {
                //在循环自己的回调里停不掉（回调返回后会再排一次），下一帧再停
                ManagerMediator.TaskQueueManager.DelayActionAfterFrames(Stop);
                // The UI opens in this same tick, before the delayed Stop has run.
                OpenAntiAddictionUI();
            }
        }

        private static void OpenAntiAddictionUI()
        {
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
            {
                UIName = UIDefine.Name.AntiAddiction,
            });
        }

        /// <summary>
        /// 按今天已玩的时长算出EndTime和是否处于限制中
        /// </summary>
        private void Refresh()
        {
            long now = ManagerMediator.SystemTimeManager.ServerTime;
            ResetIfNewDay(now);
            var system = ManagerMediator.GameRecord.System;
            int age = Age;
            // A verified adult gets EndTime 0 and is never limited.
            if (_isAuthenticated && age >= AdultAge)
            {
                EndTime = 0;
                IsAntiAddictionState = false;
            }
            else
            {
                int allowedSeconds = _isAuthenticated ? MinorSecondsPerDay : GuestSecondsPerDay;
                // Example: a guest with TodayOnlineTime 600 has 3000 seconds left, so EndTime is
                // now plus 3000 × MilliSecondsPerSecond. Math.Max stops at zero, so an overrun
                // gives EndTime equal to now.
                long endTime = now + Math.Max(0, allowedSeconds - system.TodayOnlineTime) * SystemTimeManager.MilliSecondsPerSecond;
                bool isOutOfHours = false;
                if (_isAuthenticated)
                {
                    long dayStart = ManagerMediator.SystemTimeManager.GetStartTimeOfThisDay(now);
                    long start = dayStart + MinorStartHour * SystemTimeManager.MilliSecondsPerHour;
                    long end = dayStart + MinorEndHour * SystemTimeManager.MilliSecondsPerHour;
                    // Minors also lose the time after hour 22. With 60 minutes left half an hour
                    // before the window closes, EndTime becomes the close. Any time before hour 8,
                    // or from hour 22 on, counts as out of hours.
                    endTime = Math.Min(endTime, end);
                    isOutOfHours = now < start || now >= end;
                }
                EndTime = endTime;
                // A player with no seconds left has endTime equal to now, so now >= EndTime makes
                // them limited.
                IsAntiAddictionState = isOutOfHours || now >= EndTime;
            }
            // Only written to the record here; Tick or Stop saves it later.
            system.EndTime = EndTime;
        }

        private static void ResetIfNewDay(long now)
        {
            var system = ManagerMediator.GameRecord.System;
            var timeManager = ManagerMediator.SystemTimeManager;
            // The count resets when no stop time was ever saved, or when the saved one falls on a
            // different day than now by GetStartTimeOfThisDay.
            if (system.StopTime <= 0 || timeManager.GetStartTimeOfThisDay(system.StopTime) != timeManager.GetStartTimeOfThisDay(now))
            {
                system.TodayOnlineTime = 0;
                system.StopTime = now;
            }
        }

        private static bool VerifyBySDK(string name, string idNumber)
        {
            // Backslashes and quotes in the name are escaped before it goes into the JSON; the ID
            // number is inserted as given.
            string args = "{\"name\":\"" + name.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\",\"idcard\":\"" + idNumber + "\"}";
            try
            {
                using (var sdk = new AndroidJavaClass(SDKClassName))
                {
                    // Any exception, an empty response or a missing or false result counts as a
                    // failed check.
                    string response = sdk.CallStatic<string>("callSdkMethod", CertificationApiName, args);
                    LogManager.LogWarning(CertificationApiName, ",", response);
                    var data = string.IsNullOrEmpty(response) ? null : JsonUtility.FromJson<SDKData>(response);
                    return null != data && data.result;
                }
            }
            catch (Exception e)
            {
                LogManager.LogWarning("实名认证服务不可用", e.Message);
                return false;
            }
        }

        /// <summary>
        /// 18位身份证号: 前17位是数字且出生日期有效（校验码由渠道SDK核验）
        /// </summary>
        private static bool IsValidIdNumber(string idNumber, long now)
        {
            // Exactly 18 characters, with the first 17 digits; the 18th is not checked here.
            if (string.IsNullOrEmpty(idNumber) || idNumber.Length != 18)
            {
                return false;
            }
            for (int i = 0; i < 17; i++)
            {
                if (idNumber[i] < '0' || idNumber[i] > '9')
                {
                    return false;
                }
            }
            // The birth date must also parse and must not lie after today.
            return GetAge(idNumber, now) >= 0;
        }

        private static int GetAge(string idNumber, long now)
        {
            DateTime birthday;
            // Characters 6 to 13 hold the birth date as yyyyMMdd; a string that is not 18 long or
            // has no valid date gives -1.
            if (string.IsNullOrEmpty(idNumber) || idNumber.Length != 18
                || !DateTime.TryParseExact(idNumber.Substring(6, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out birthday))
            {
                return -1;
            }
            DateTime today = SystemTimeManager.ConvertUTCDateTime(now).Date;
            if (birthday > today)
            {
                return -1;
            }
            // The year difference, minus one if this year's birthday hasn't come yet. Someone
            // whose birthday month is later in the year than today's month gets one less than the
            // plain year difference.
            int age = today.Year - birthday.Year;
            if (birthday.AddYears(age) > today)
            {
                age--;
            }
            return age;
        }
    }
}
