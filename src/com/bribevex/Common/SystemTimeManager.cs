/*
 * Keeps a game-wide clock that tracks server time and offers calendar and countdown helpers. The
 * server clock is rebuilt on each read from the last value set through ServerTime plus the local
 * time that has passed since then. All timestamps are milliseconds since EpochTime. The day, week,
 * month and year helpers convert a timestamp to a DateTime, subtract its fields back to a period
 * start, and then compare, offset or count from that start. Daily and weekly reset, countdown and
 * time-window checks are built on those starts. Static formatters turn second counts or timestamps
 * into display strings, and some of them use localized unit names from ManagerMediator.TextDict.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.bribevex.Common;
using IFix.Core;
using UnityEngine;
using System.Globalization;

namespace com.bribevex.Common
{
    public class SystemTimeManager
    {
        public const string ZeroTime = @"00:00:00";
        public const string ZeroRefreshTime = @"00:00:03";

        // maxes.
        public const long MaxDaysPerMonth = 31;

        public const long SecondsPerMinute = 60;
        public const long MinutesPerHour = 60;
        public const long HoursPerDay = 24;
        public const long DaysPerWeek = 7;
        /// <summary>
        /// C# resolves const values regardless of declaration order, so this may refer to constants
        /// declared below it: 86,400,000 × 7 = 604,800,000 ms.
        /// </summary>
        public const long MilliSecondsPerWeek = MilliSecondsPerDay * DaysPerWeek;
        public const long MilliSecondsPerDay = SecondsPerDay * MilliSecondsPerSecond;
        public const long MilliSecondsPerHour = SecondsPerHour * MilliSecondsPerSecond;
        public const long SecondsPerHour = SecondsPerMinute * MinutesPerHour;
        public const long SecondsPerDay = SecondsPerHour * HoursPerDay;
        public const long SecondsPerWeek = SecondsPerDay * DaysPerWeek;

        // per seconds.
        public const float MinutesPerSecond = 1.0f / SecondsPerMinute;

        public const float HoursPerMinute = 1.0f / MinutesPerHour;
        public const float DaysPerHour = 1.0f / HoursPerDay;
        public const float WeeksPerDay = 1.0f / DaysPerWeek;

        /// <summary>
        /// Reciprocals are stored as float, so converting with them (for example 5000 s × 1/3600)
        /// produces a float that callers floor or truncate.
        /// </summary>
        public const float HoursPerSecond = (1.0f / SecondsPerHour);
        public const float HoursPerMilliSecond = (1.0f / MilliSecondsPerHour);
        public const float DaysPerSecond = (1.0f / SecondsPerDay);
        public const float WeeksPerSecond = (1.0f / SecondsPerWeek);

        // per milliseconds.
        public const long MilliSecondsPerSecond = 1000;

        public const long MilliSecondsPerMinute = MilliSecondsPerSecond * SecondsPerMinute;
        public const long MicroSecondsPerSecond = MilliSecondsPerSecond * MilliSecondsPerSecond;

        public const float SecondsPerMilliSecond = 1.0f / MilliSecondsPerSecond;
        public const float SecondsPerMicroSecond = 1.0f / MicroSecondsPerSecond;

        // per ticks.
        public const long TicksPerSecond = (long)1e7f;

        public const float SecondsPerTicks = 1.0f / TicksPerSecond;

        /// <summary>
        /// The 1970-01-01 epoch is passed through the current zone's ToLocalTime, so converting a
        /// timestamp against it gives local-clock Year/Day/Hour fields, and every period start
        /// below is local midnight.
        /// </summary>
        public static readonly DateTime EpochTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        /// <summary>
        /// Used both as the starting value of _serverTime and as the "no bound" sentinel for
        /// GetRoughTime's min and max parameters.
        /// </summary>
        public const long InvalidTime = int.MaxValue;

        /// <summary>
        /// 开始计时的一刻
        /// </summary>
        public long StartTime { get; private set; }

        /// <summary>
        /// 服务器时间
        /// </summary>
        public long ServerTime
        {
            // The last server value plus the local milliseconds that have passed since it was
            // stored. For example, if 1,000,000 is set while the local clock reads 500,000, a
            // later read at local 503,000 gives 1,003,000.
            get { return _serverTime + ConvertDateTimeToUTC(DateTime.Now) - _clientTime; }
            set
            {
                _serverTime = value;
                // Re-stamping the local reference in the same step keeps the elapsed-time term at
                // zero at the moment of the update, so no old drift is added to the new value.
                ResetClientTime();
            }
        }

        // 在离线和时间没更新到的时候 默认取int.max 保证不能取到
        private long _serverTime = InvalidTime;

        /// <summary>
        /// 客户端本地时间
        /// </summary>
        private long _clientTime;
        private DateTime _beginTime;
        private long _currentRunTime;

        public SystemTimeManager()
        {
            // ResetTime zeroes the fields and records _beginTime first. The lines that follow then
            // set server time, client time and StartTime to the same local "now", which replaces
            // the InvalidTime initializer, so ServerTime equals the local clock until a server
            // value is set.
            ResetTime();
            _clientTime = ConvertDateTimeToUTC(DateTime.Now);
            _serverTime = _clientTime;
            StartTime = _clientTime;
        }

        public void Tick(float deltaTimeInSecond)
        {
            // Accumulates frame deltas in whole milliseconds. Each call truncates, so a 0.0167 s
            // frame adds 16 ms.
            _currentRunTime += (long)(deltaTimeInSecond * MilliSecondsPerSecond);
        }

        private void ResetTime()
        {
            _serverTime = 0;
            _clientTime = 0;
            _beginTime = DateTime.Now;
            _currentRunTime = 0;
        }

        private void ResetClientTime()
        {
            _clientTime = ConvertDateTimeToUTC(DateTime.Now);
        }

        public long GetCurrentRunTime()
        {
            return _currentRunTime;
        }

        public float GetCurrentRunTimeBySeconds()
        {
            return _currentRunTime * SecondsPerMilliSecond;
        }

        public float GetSeconds()
        {
            // Real time since construction, measured by DateTime ticks and unaffected by Tick. The
            // two sibling methods scale the same tick difference to ms and µs in float before
            // casting.
            return (DateTime.Now.Ticks - _beginTime.Ticks) * SecondsPerTicks;
        }

        public long GetMilliSeconds()
        {
            return (long)((DateTime.Now.Ticks - _beginTime.Ticks) * SecondsPerTicks * MilliSecondsPerSecond);
        }

        public long GetMicroSeconds()
        {
            return (long)((DateTime.Now.Ticks - _beginTime.Ticks) * SecondsPerTicks * MicroSecondsPerSecond);
        }

        public static float GetTimeDistanceAfterTimestampBySeconds(long timeStamp)
        {
            // Reads the shared instance from ManagerMediator rather than any particular object. A
            // timestamp 90,000 ms in the past gives 90.0.
            return (ManagerMediator.SystemTimeManager.ServerTime - timeStamp) * SecondsPerMilliSecond;
        }

        public static long GetTimeStampBeforeGetServerTime()
        {
            // Local clock only, without the server offset, in seconds; the ms value is multiplied
            // by 0.001 as a float before the cast.
            return (long)(ConvertDateTimeToUTC(DateTime.Now) * SecondsPerMilliSecond);
        }

        /// <summary>
        /// 获取"utc对应的一天"的开始时间
        /// </summary>
        /// <returns></returns>
        public long GetStartTimeOfToday()
        {
            return GetStartTimeOfThisDay(ServerTime);
        }

        /// <summary>
        /// 获取utc对应的一天的起始时间
        /// </summary>
        public long GetStartTimeOfThisDay(long utc)
        {
            var serverDate = ConvertUTCDateTime(utc);
            // Strips the local time-of-day fields. For 13:45:10.250 it removes 13×3,600,000 +
            // 45×60,000 + 10,000 + 250 ms, leaving local midnight of the same day. The next line
            // uses MinutesPerHour as the 60 seconds in a minute.
            utc -= serverDate.Hour * SecondsPerHour * MilliSecondsPerSecond;
            utc -= serverDate.Minute * MinutesPerHour * MilliSecondsPerSecond;
            utc -= serverDate.Second * MilliSecondsPerSecond;
            utc -= serverDate.Millisecond;
            return utc;
        }

        /// <summary>
        /// 获取utc对应的一周的起始时间
        /// </summary>
        public long GetStartTimeOfThisWeek(long utc)
        {
            var serverDate = ConvertUTCDateTime(utc);
            // GetDayOfWeek is 1 for Monday through 7 for Sunday, so for a Wednesday (3) this steps
            // back 2 days and the week starts on Monday 00:00.
            utc -= (GetDayOfWeek(utc) - 1) * SecondsPerDay * MilliSecondsPerSecond;
            utc -= serverDate.Hour * SecondsPerHour * MilliSecondsPerSecond;
            utc -= serverDate.Minute * MinutesPerHour * MilliSecondsPerSecond;
            utc -= serverDate.Second * MilliSecondsPerSecond;
            utc -= serverDate.Millisecond;
            return utc;
        }

        /// <summary>
        /// 获取utc对应的一月的起始时间
        /// </summary>
        public long GetStartTimeOfThisMonth(long utc)
        {
            var serverDate = ConvertUTCDateTime(utc);
            // Day is 1-based, so on the 15th this steps back 14 days to the 1st before the time of
            // day is removed.
            utc -= (serverDate.Day - 1) * SecondsPerDay * MilliSecondsPerSecond;
            utc -= serverDate.Hour * SecondsPerHour * MilliSecondsPerSecond;
            utc -= serverDate.Minute * MinutesPerHour * MilliSecondsPerSecond;
            utc -= serverDate.Second * MilliSecondsPerSecond;
            utc -= serverDate.Millisecond;
            return utc;
        }

        /// <summary>
        /// 获取utc对应的一年的起始时间
        /// </summary>
        public long GetStartTimeOfThisYear(long utc)
        {
            var serverDate = ConvertUTCDateTime(utc);
            // DayOfYear is also 1-based; removing DayOfYear−1 days lands on January 1st.
            utc -= (serverDate.DayOfYear - 1) * SecondsPerDay * MilliSecondsPerSecond;
            utc -= serverDate.Hour * SecondsPerHour * MilliSecondsPerSecond;
            utc -= serverDate.Minute * MinutesPerHour * MilliSecondsPerSecond;
            utc -= serverDate.Second * MilliSecondsPerSecond;
            utc -= serverDate.Millisecond;
            return utc;
        }

        public int CompareToDay(long left, long right, long delay = 0)
        {
            // delay shifts both timestamps before they are bucketed, which moves the day boundary.
            // With delay = −5 h, Tuesday 03:00 becomes Monday 22:00 and counts as the same day as
            // Monday 10:00. The result is negative, zero or positive like CompareTo.
            return GetStartTimeOfThisDay(left + delay).CompareTo(GetStartTimeOfThisDay(right + delay));
        }

        public int CompareToWeek(long left, long right, long delay = 0)
        {
            return GetStartTimeOfThisWeek(left + delay).CompareTo(GetStartTimeOfThisWeek(right + delay));
        }

        public int CompareToMonth(long left, long right, long delay = 0)
        {
            return GetStartTimeOfThisMonth(left + delay).CompareTo(GetStartTimeOfThisMonth(right + delay));
        }

        public int CompareToYear(long left, long right, long delay = 0)
        {
            return GetStartTimeOfThisYear(left + delay).CompareTo(GetStartTimeOfThisYear(right + delay));
        }

        public long GetTodayTargerTime(TimeSpan timeSpan)
        {
            // Only the Hours, Minutes and Seconds components of timeSpan are used, so Days and
            // Milliseconds are ignored; "1.02:00:00" yields 02:00 today.
            return GetStartTimeOfThisDay(ServerTime) + timeSpan.Hours * SecondsPerHour * MilliSecondsPerSecond +
                         timeSpan.Minutes * MinutesPerHour * MilliSecondsPerSecond + timeSpan.Seconds * MilliSecondsPerSecond;

        }

        /// <summary>
        /// 这周指定时间
        /// </summary>
        /// <param name="weekDay"></param>
        /// <param name="timeSpan"></param>
        public long GetThisWeekTargerTime(int weekDay, TimeSpan timeSpan)
        {
            // weekDay follows GetDayOfWeek's numbering (1 = Monday, 7 = Sunday). For weekDay 5 and
            // 20:30 this gives Friday 20:30 of the current week, which may already be in the past.
            long time = GetStartTimeOfThisWeek(ServerTime) + (weekDay - 1) * MilliSecondsPerDay + timeSpan.Hours * MilliSecondsPerHour +
                  timeSpan.Minutes * MilliSecondsPerMinute + timeSpan.Seconds * MilliSecondsPerSecond;
            return time;
        }

        /// <summary>
        /// 距离今天目标时间的秒数
        /// </summary>
        [IDTag(2)]
        public int GetCurrentTimeToTargerTime(string timeSpanStr)
        {
            // Null or empty input returns −1. Any other string goes to TimeSpan.Parse, which
            // throws on text it cannot parse.
            if (!string.IsNullOrEmpty(timeSpanStr))
            {
                return GetCurrentTimeToTargerTime(TimeSpan.Parse(timeSpanStr));
            }
            return -1;
        }

        [IDTag(1)]
        public int GetCurrentTimeToTargerTime(TimeSpan timeSpan)
        {
            long time = GetTodayTargerTime(timeSpan) - ServerTime;
            if (time < 0)
            {
                // A target time that has already passed is moved to tomorrow. At 18:00 with a
                // 16:00 target, −2 h + 24 h = 22 h, which returns 79,200.
                time += MilliSecondsPerDay;
            }
            return (int)(time * SecondsPerMilliSecond);
        }

        [IDTag(0)]
        public int GetCurrentTimeToTargerTime(long targetTime)
        {
            // Unlike the TimeSpan overload, a past target does not wrap and gives 0.
            long time = targetTime - ServerTime;
            if (time < 0)
            {
                return 0;
            }
            return (int)(time * SecondsPerMilliSecond);
        }

        //目标时间跟当前时间的偏差
        [IDTag(0)]
        public long GetTargetTimeToCurrentTime(long targetTime)
        {
            long deltaTime = ServerTime - targetTime;
            // Milliseconds elapsed since targetTime, clamped to 0 when the target is still ahead.
            return deltaTime >= 0 ? deltaTime : 0;
        }

        //目标时间跟当前时间的偏差
        [IDTag(1)]
        public long GetTargetTimeToCurrentTime(TimeSpan timeSpan1, TimeSpan timeSpan2)
        {
            long targetTime1 = GetTodayTargerTime(timeSpan1);
            long targetTime2 = GetTodayTargerTime(timeSpan2);
            // Both targets fall on the same day, so this is simply the non-negative ms gap between
            // the two times of day; it does not depend on the current time.
            long deltaTime = targetTime1 - targetTime2;
            return deltaTime >= 0 ? deltaTime : 0;
        }

        //目标时间跟当前时间的偏差
        [IDTag(2)]
        public long GetTargetTimeToCurrentTime(int weekDay, TimeSpan timeSpan)
        {
            var waiTime =
                MathUtils.SafeDivideLong(GetThisWeekTargerTime(weekDay, timeSpan) - ServerTime, MilliSecondsPerSecond);
            // Returns seconds, unlike the ms-based overloads above. A target that has passed is
            // pushed a week ahead: with a Monday 05:00 target at Tuesday 05:00, −86,400 + 604,800
            // = 518,400.
            return waiTime >= 0 ? waiTime : waiTime + SecondsPerWeek;
        }

        //是否到达指定时间
        [IDTag(0)]
        public bool IsArriveTargerTime(int weekDay, TimeSpan timeSpan)
        {
            // True from the exact target millisecond onward until the next Monday start, when the
            // target moves to the new week.
            return GetThisWeekTargerTime(weekDay, timeSpan) - ServerTime <= 0;
        }

        //是否到达指定时间
        [IDTag(1)]
        public bool IsArriveTargerTime(TimeSpan timeSpan)
        {
            long time = GetTodayTargerTime(timeSpan);
            return ServerTime >= time;
        }

        [IDTag(2)]
        public bool IsArriveTargerTime(TimeSpan targetSpan, long assignTime)
        {
            long time = GetTodayTargerTime(targetSpan);
            // Compares the caller's timestamp, not the current time, against today's target, where
            // "today" comes from ServerTime.
            return assignTime >= time;
        }

        public bool IsArriveSomeDayTargerTime(TimeSpan targetSpan, long assignTime, int days)
        {
            long time = GetTodayTargerTime(targetSpan);
            // Moves the boundary back by whole days. With days = 1 and 16:00, any assignTime at or
            // after yesterday 16:00 passes.
            return assignTime >= time - days * MilliSecondsPerDay;
        }

        /// <summary>
        /// 获取当天重置的utc时间
        /// </summary>
        /// <param name="resetTimeOfDay">当天几点刷新</param>
        /// <returns>|假如现在是13：00，今天重置时间是16：00，那么获取到的时间就是今天凌晨0点|   |假设现在是18：00，今天重置时间是16：00，那么获取到的时间就是今天下午16点|</returns>
        [IDTag(2)]
        public long GetLastResetTime(string resetTimeOfDay)
        {
            TimeSpan resetTimeSpan = TimeSpan.Parse(resetTimeOfDay);
            long serverZeroTartTimeOfDayUtc = GetTodayTargerTime(resetTimeSpan);
            // The comparison is strict, so at exactly the reset time the result is today's reset
            // rather than yesterday's.
            if (serverZeroTartTimeOfDayUtc > ServerTime)
                serverZeroTartTimeOfDayUtc -= MilliSecondsPerDay;
            return serverZeroTartTimeOfDayUtc;
        }

        public bool TryGetTodayResetTime(TimeSpan timeSpanOfDay, out long resetTime)
        {
            resetTime = GetTodayTargerTime(timeSpanOfDay);
            // resetTime is always filled in, even when the method returns false because today's
            // reset has already happened.
            return resetTime > ServerTime;
        }

        [IDTag(1)]
        public long GetLastResetTime(TimeSpan timeSpanOfDay)
        {
            long serverZeroTartTimeOfDayUtc = GetTodayTargerTime(timeSpanOfDay);
            if (serverZeroTartTimeOfDayUtc > ServerTime)
                serverZeroTartTimeOfDayUtc -= MilliSecondsPerDay;
            return serverZeroTartTimeOfDayUtc;
        }

        [IDTag(0)]
        public long GetLastResetTime(int weekDay, TimeSpan timeSpanOfDay)
        {
            var resetTime = GetThisWeekTargerTime(weekDay, timeSpanOfDay);
            if (resetTime > ServerTime)
            {
                // Same rule as the daily version but on a weekly cycle: a weekly reset that is
                // still ahead this week is taken from last week.
                resetTime -= MilliSecondsPerWeek;
            }
            return resetTime;
        }

        [IDTag(0)]
        public bool NeedReset(int weekDay, TimeSpan resetTimeSpan, long lastResetTime)
        {
            var resetTime = GetLastResetTime(weekDay, resetTimeSpan);
            // A reset is due when the stored time is strictly before the most recent boundary.
            // With a daily 05:00 reset, a stored time of yesterday 05:00:01 checked today at 06:00
            // gives true, while a stored time of exactly today 05:00 gives false.
            return lastResetTime < resetTime;
        }

        [IDTag(1)]
        public bool NeedReset(TimeSpan resetTimeSpan, long lastResetTime)
        {
            var resetTime = GetLastResetTime(resetTimeSpan);
            return lastResetTime < resetTime;
        }

        /// <summary>
        /// 是否在一段时间段内
        /// startTimeSpan 开始时间
        /// sndTimeSpan 结束时间 大于开始时间
        /// </summary>
        [IDTag(0)]
        public bool IsInTimQuantumSystemTime(TimeSpan startTimeSpan, TimeSpan sndTimeSpan)
        {
            // The window cannot wrap past midnight, so a span such as 22:00–02:00 is rejected
            // here. When start equals end, the window is empty and the result is always false.
            if (startTimeSpan > sndTimeSpan)
            {
                LogManager.LogError("开始时间大于结束时间", startTimeSpan, sndTimeSpan);
                return false;
            }

            // Half-open window: true at exactly start, false at exactly end.
            return IsArriveTargerTime(startTimeSpan) && !IsArriveTargerTime(sndTimeSpan);
        }

        [IDTag(1)]
        public bool IsInTimQuantumSystemTime(string startTime, string endTime)
        {
            var start = TimeSpan.Parse(startTime);
            var end = TimeSpan.Parse(endTime);
            if (start > end)
            {
                LogManager.LogError("开始时间大于结束时间", start, end);
                return false;
            }

            return IsArriveTargerTime(start) && !IsArriveTargerTime(end);
        }

        /// <summary>
        /// 获取目标时间毫秒时间戳距离现在额时间（单位：s）
        /// </summary>
        /// <param name="startTimeMilliseconds"></param>
        /// <param name="existTimeMinutes"></param>
        /// <returns></returns>
        public int GetRemainTimeSeconds(long startTimeMilliseconds, int existTimeMinutes)
        {
            //推荐时间截止时间
            long remainTimeMilliseconds = ManagerMediator.SystemTimeManager.GetTargetTimeToCurrentTime(startTimeMilliseconds);
            //剩余时间
            float remainTime = existTimeMinutes * SecondsPerMinute - remainTimeMilliseconds * SecondsPerMilliSecond;
            // The remainder is clamped at zero and truncated. For a 30-minute duration that
            // started 10 minutes ago: 1800 − 600 = 1200.
            return (int)Math.Max(0, remainTime);
        }

        /// <summary>
        /// 获取最近的时间点
        /// </summary>
        public TimeSpan GetNearestTime(List<TimeSpan> timeSpans)
        {
            if (timeSpans == null)
            {
                // An empty list skips the loop and returns TimeSpan.MaxValue, unlike null.
                return TimeSpan.MinValue;
            }
            TimeSpan nearestSpan = TimeSpan.MaxValue;
            foreach (var span in timeSpans)
            {
                // Fills the candidate with the smallest time of day so far while no upcoming time
                // has been found.
                if (nearestSpan > span && (nearestSpan == TimeSpan.MaxValue || IsArriveTargerTime(nearestSpan)))
                {
                    nearestSpan = span;
                }
                // An upcoming time always replaces a passed one, and a smaller upcoming time
                // replaces a larger one. Together with the line above, this returns the earliest
                // time still ahead today or, if all have passed, the earliest in the list. For
                // [08:00, 12:00, 20:00], 13:00 gives 20:00 and 21:00 gives 08:00.
                if (!IsArriveTargerTime(span) && (nearestSpan > span || IsArriveTargerTime(nearestSpan)))
                {
                    nearestSpan = span;
                }
            }
            return nearestSpan;
        }

        public int GetCurrentTimeInSecondsToTargerTime(TimeSpan timeSpan)
        {
            long time = GetTodayTargerTime(timeSpan) - ServerTime;
            if (time < 0)
            {
                time += MilliSecondsPerDay;
            }
            // Same wrap-to-tomorrow rule as GetCurrentTimeToTargerTime(TimeSpan), but it uses
            // integer division instead of float scaling.
            return (int)(time / MilliSecondsPerSecond);
        }

        /// <summary>
        /// 获取时间戳当前的 是一个星期的哪天
        /// </summary>
        /// <param name="utc"></param>
        /// <returns></returns>
        public int GetDayOfWeek(long utc)
        {
            DateTime serverTime = ConvertUTCDateTime(utc);
            // DayOfWeek numbers Sunday as 0, so it is remapped to 7 to give a Monday = 1 … Sunday
            // = 7 scale.
            if (serverTime.DayOfWeek == DayOfWeek.Sunday) return 7;
            return (int)serverTime.DayOfWeek;
        }

        /// <summary>
        /// 获取当前是一周的哪一天(1-7)对应关系
        /// </summary>
        public int GetTodayOfWeek()
        {
            return GetDayOfWeek(ServerTime);
        }

        /// <summary>
        /// 获取这个月有几天
        /// </summary>
        /// <param name="utc"></param>
        /// <returns></returns>
        public int DaysInMonth(long utc)
        {
            DateTime serverTime = ConvertUTCDateTime(utc);
            // Month and year come from the local date of the timestamp, so February in a leap year
            // gives 29.
            return DateTime.DaysInMonth(serverTime.Year, serverTime.Month);
        }

        /// <summary>
        /// 获取两个时间戳之间的相隔天数
        /// </summary>
        /// <param name="firstT">第一个时间</param>
        /// <param name="secondT">第二个时间</param>
        /// <returns>相隔天数</returns>
        [IDTag(0)]
        public int GetDaysBetween1And2(long firstT, long secondT)
        {
            long dt1 = GetStartTimeOfThisDay(firstT);
            // Counts calendar days between local midnights, not elapsed 24-hour periods. For
            // example, Monday 23:00 and Tuesday 01:00 give 1. The order of the arguments does not
            // matter.
            return Math.Abs((int)((GetStartTimeOfThisDay(secondT) - dt1) / MilliSecondsPerDay));
        }

        [IDTag(1)]
        public int GetDaysBetween1And2(long secondT)
        {
            long dt1 = GetStartTimeOfThisDay(ServerTime);
            return Math.Abs((int)(MathUtils.SafeDivideLong(GetStartTimeOfThisDay(secondT) - dt1, MilliSecondsPerDay)));
        }

        /// <summary>
        /// 与当前时间相比的天数
        /// </summary>
        /// <param name="utc"></param>
        /// <returns>返回值>0代表当前时间早,</returns>
        public int BetweenDaysWithCurrent(long utc)
        {
            // Counts full 24-hour periods and truncates toward zero, ignoring the calendar. A
            // timestamp 30 hours ago gives 1, and one 30 hours ahead gives −1.
            return (int)((ServerTime - utc) / MilliSecondsPerDay);
        }

        /// <summary>
        /// 时间戳转换成日期
        /// </summary>
        public string GetTimeByTimestamp(long timestamp)
        {
            return string.Empty;
        }

        /// <summary>
        /// 今天
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public bool IsToday(long time)
        {
            // All three day checks compare calendar days against the current server time with no
            // boundary shift.
            return CompareToDay(time, ServerTime) == 0;
        }

        /// <summary>
        /// 昨天或更早
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public bool IsYesterdayOrEarlier(long time)
        {
            return CompareToDay(time, ServerTime) < 0;
        }

        /// <summary>
        /// 明天及以后
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public bool IsTomorrowOrLater(long time)
        {
            return CompareToDay(time, ServerTime) > 0;
        }

        public static DateTime ConvertUTCDateTime(long utc)
        {
            // The inverse of ConvertDateTimeToUTC. The result carries local-clock fields because
            // of how EpochTime is built.
            return EpochTime.AddMilliseconds(utc);
        }

        public static long ConvertDateTimeToUTC(DateTime time)
        {
            // Any fractional millisecond in the difference is truncated by the cast.
            return (long)(time - EpochTime).TotalMilliseconds;
        }

        #region GetTimeFormat

        public static string GetTimeHourMinuteSecondFormat(long seconds)
        {
            // Long division, so anything under 3600 s gives "mm:ss" (125 → "02:05"). Otherwise it
            // gives "hh:mm:ss" (3725 → "01:02:05"), and hours are not wrapped into days.
            if (seconds / SecondsPerHour <= 0f)
            {
                return string.Format("{0:D2}:{1:D2}", (seconds % SecondsPerHour) / 60, (seconds % SecondsPerHour) % 60);
            }
            return string.Format("{0:D2}:{1:D2}:{2:D2}", (seconds / SecondsPerHour),
                        (seconds % SecondsPerHour) / 60, (seconds % SecondsPerHour) % 60);
        }

        public string GetTimeMinuteSecondFormat(long timestamp)
        {
            long dtSpan = ServerTime - timestamp;
            if (dtSpan < 0)
                return "00时00分";
            // Formats the time since timestamp in hours and minutes, with hours not wrapped, so 90
            // minutes gives "01时30分". Future timestamps give zeros.
            return string.Format("{0:D2}时{1:D2}分", dtSpan / MilliSecondsPerHour, (dtSpan % MilliSecondsPerHour) / MilliSecondsPerMinute);
        }

        //直接就可以执行60进制的运算
        public static string GetTimeDayMinuteSecondFormat(long seconds)
        {
            if (seconds < SecondsPerMinute)
            {
                return string.Format("{0:D2}秒", seconds % SecondsPerMinute);
            }
            if (seconds < SecondsPerHour)
            {
                return string.Format("{0:D2}分{1:D2}秒", (seconds / SecondsPerMinute), (seconds % SecondsPerMinute));
            }
            if (seconds < SecondsPerDay)
            {
                // SecondsPerMinute doubles as the modulus 60 for minutes. The largest unit present
                // decides the layout: 59 gives "59秒", and 90,061 gives "01天01时01分01秒".
                return string.Format("{0:D2}时{1:D2}分{2:D2}秒", (seconds / SecondsPerHour), ((seconds / SecondsPerMinute) % SecondsPerMinute), (seconds % SecondsPerMinute));
            }

            return string.Format("{0:D2}天{1:D2}时{2:D2}分{3:D2}秒", (seconds / SecondsPerDay), (seconds / SecondsPerHour) % HoursPerDay,
                                    (seconds / SecondsPerMinute) % SecondsPerMinute, seconds % SecondsPerMinute);
        }

        //固定天
        public static string GetDayHourMinuteSecondFormat(long seconds)
        {
            // Always prints all four fields, so 59 gives "00天00时00分59秒".
            return string.Format("{0:D2}天{1:D2}时{2:D2}分{3:D2}秒", (seconds / SecondsPerDay), (seconds / SecondsPerHour) % HoursPerDay,
                                    (seconds / SecondsPerMinute) % SecondsPerMinute, seconds % SecondsPerMinute);
        }

        //直接就可以执行60进制的运算
        public static string GetTimeDayHourMinuteSecondFormat(long seconds)
        {
            if (seconds < SecondsPerHour)
            {
                return string.Format("{0:D2}:{1:D2}", ((seconds / SecondsPerMinute) % SecondsPerHour), (seconds % SecondsPerMinute));
            }
            if (seconds < SecondsPerDay)
            {
                return string.Format("{0:D2}:{1:D2}:{2:D2}", (seconds / SecondsPerHour), ((seconds / SecondsPerMinute) % SecondsPerMinute), (seconds % SecondsPerMinute));
            }

            // Days are not zero-padded here, while the smaller fields are: 90,061 gives
            // "1天01:01:01", and anything under an hour gives "mm:ss".
            return string.Format("{0}天{1:D2}:{2:D2}:{3:D2}", (seconds / SecondsPerDay), (seconds / SecondsPerHour) % HoursPerDay,
                                    (seconds / SecondsPerMinute) % SecondsPerMinute, seconds % SecondsPerMinute);
        }
    
        public static string GetTimeMonthDayFormat(long timestamp)
        {
            var serverTime = ConvertUTCDateTime(timestamp);
            return string.Format("{0:D2}月{1:D2}日", serverTime.Month, serverTime.Day);
        }

        public static string GetTimeMonthDayHourMinuteFormat(long timestamp)
        {
            var serverTime = ConvertUTCDateTime(timestamp);
            return string.Format("{0:D2}-{1:D2} {2:D2}:{3:D2}", serverTime.Month, serverTime.Day, serverTime.Hour, serverTime.Minute);
        }

        public static string GetTimeYearMonthDayHourMinuteSecondFormat(long timestamp)
        {
            var serverTime = ConvertUTCDateTime(timestamp);
            // The output is "MM-dd HH:mm:ss" in local time and contains no year field.
            return string.Format("{0:D2}-{1:D2} {2:D2}:{3:D2}:{4:D2}", serverTime.Month, serverTime.Day, serverTime.Hour, serverTime.Minute, serverTime.Second);
        }

        public static string GetTimeFormat(long seconds, string format)
        {
            if (seconds < 0)
            {
                return string.Empty;
            }
            System.DateTime time = new DateTime();
            // Adds the seconds to DateTime's default value of midnight on day 1, so a format like
            // "HH:mm:ss" works for spans under a day (3725 → "01:02:05"). Whole days appear in
            // day-of-month fields offset by one.
            time = time.AddSeconds(seconds);
            return time.ToString(format);
        }

        public string GetRoughTime(float timeInSeconds, float minShowTime = InvalidTime, float maxShowTime = InvalidTime)
        {
            // The int.MaxValue sentinel, compared through MathUtils.IsEqual, means "no bound".
            // Otherwise the input is first capped by maxShowTime and then raised to minShowTime.
            float consumeTime = MathUtils.IsEqual(maxShowTime, InvalidTime) ? timeInSeconds : Math.Min(timeInSeconds, maxShowTime);
            consumeTime = MathUtils.IsEqual(minShowTime, InvalidTime) ? consumeTime : Math.Max(consumeTime, minShowTime);
            TextDictType unit;
            // Picks the largest unit that fits and converts to it. For example, 5000 s falls under
            // a day, so it becomes 5000/3600 ≈ 1.39 hours.
            if (consumeTime < MinRoughTimeAgo)
            {
                unit = TextDictType.SecondsName;
            }
            else if (consumeTime < SecondsPerHour)
            {
                unit = TextDictType.MinuteName;
                consumeTime *= MinutesPerSecond;
            }
            else if (consumeTime < SecondsPerDay)
            {
                unit = TextDictType.HourName;
                consumeTime *= HoursPerSecond;
            }
            else if (consumeTime < SecondsPerWeek)
            {
                unit = TextDictType.DayName;
                consumeTime *= DaysPerSecond;
            }
            else
            {
                unit = TextDictType.WeekName;
                consumeTime *= WeeksPerSecond;
            }
            // The value is floored, so 1.39 becomes "1", then joined with the localized unit name.
            return StringUtils.LinkText(Math.Floor(consumeTime).ToString(CultureInfo.InvariantCulture), ManagerMediator.TextDict.GetString(unit));
        }

        public string GetRoughTimeAgo(float timeInSeconds, float minShowTime = MinRoughTimeAgo, float maxShowTime = MaxRoughTimeAgo)
        {
            // With the default bounds, inputs are clamped to between 60 s and 3 days. A 10 s input
            // therefore shows as "1" minute, and anything longer shows as at most "3" days, before
            // being inserted into the TimeAgo text.
            return ManagerMediator.TextDict.GetString(TextDictType.TimeAgo, GetRoughTime(timeInSeconds, minShowTime, maxShowTime));
        }

        /// <summary>
        /// Static scratch fields shared by every call of GetUniformedTimeString; they hold no state
        /// that is read between calls.
        /// </summary>
        private static int _temptimesec = 0;
        private static int _temptimehour = 0;
        private static int _temptimemin = 0;
        public static string GetUniformedTimeString(int mTime)
        {
            // Splits the seconds into h/m/s without zero padding: 3725 → "1:2:5", and 65 → "1:5",
            // with the hour part omitted under an hour.
            _temptimesec = mTime % 60;
            _temptimemin = mTime / 60;
            _temptimehour = _temptimemin / 60;
            _temptimemin %= 60;

            if (_temptimehour > 0)
                return StringUtils.LinkText(_temptimehour.ToString(), ":", _temptimemin.ToString(), ":", _temptimesec.ToString());
            else
                return StringUtils.LinkText(_temptimemin.ToString(), ":", _temptimesec.ToString());
        }

        #endregion

        /// <summary>
        /// 259,200 s and 60 s, the default clamp bounds for GetRoughTimeAgo.
        /// </summary>
        public const float MaxRoughTimeAgo = 3 * SecondsPerDay;
        public const float MinRoughTimeAgo = 1 * SecondsPerMinute;

        public static long GetSecendTimesByDays(int days)
        {
            // The multiplication is done in long because SecondsPerDay is long, so large day
            // counts do not overflow int.
            return days * SecondsPerDay;
        }

        public long GetAfterTargetTime(long time)
        {
            // time is in milliseconds, the same unit as ServerTime.
            return ServerTime + time;
        }

        public int GetServerKaiFuDays()
        {
            return 0;
        }
    }
}
