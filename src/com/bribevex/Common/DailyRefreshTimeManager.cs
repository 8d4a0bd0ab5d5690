/*
 * Runs registered callbacks once each time the general server clock,
 * ManagerMediator.SystemTimeManager, passes a set time of day. Each callback is filed under the
 * time string it was registered with, and entries with the same string share one schedule and
 * callback list. Tick walks every entry, asks NeedReset whether each callback's last run predates
 * a reset, and runs the due ones, restamping them with the server time. GetNextRefreshIntervalTime
 * answers how long until an entry is due without running it. Registration fails while the server
 * time is unset, and OnHumanLogout empties the callback lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.bribevex.Common
{
    public class DailyRefreshTimeManager
    {
        /// <summary>
        /// The key is the string as given, not its parsed time, so lookups must use exactly the
        /// registration string.
        /// </summary>
        private readonly Dictionary<string, RefreshData> _observers = new Dictionary<string, RefreshData>();

        public class RefreshData
        {
            public List<RefreshAction> ActionPairs;
            public bool IsDaily;
            public WeekTimeSpanOfDayArray TimeSpans;

            /// <summary>
            /// Entries made by AddObserver set both fields, so this only fails for an entry built
            /// some other way.
            /// </summary>
            public bool Valid
            {
                get { return TimeSpans != null && ActionPairs != null; }
            }

            public void OnHumanLogout()
            {
                ActionPairs.Clear();
            }

            public class RefreshAction
            {
                public Action Action;
                public long LastRefreshTime;
            }
        }

        public void OnLoadTable()
        {
        }

        public void OnHumanLogout()
        {
            foreach (var pair in _observers)
            {
                pair.Value.OnHumanLogout();
            }
        }

        /// <summary>
        /// Example: "05:00:00" parses to five hours; a second call with "05:00:00" adds its
        /// callback to the same entry.
        /// </summary>
        public void AddObserver(string timeString, Action refreshAction, long lastRefreshTimeFunc = int.MaxValue)
        {
            var observerName = timeString;

            // int.MaxValue marks a server time not yet set; nothing is stored in that case.
            if (ManagerMediator.SystemTimeManager.ServerTime == int.MaxValue)
            {
                LogManager.LogError("服务器时间未初始化，说明还未登陆，那你不能在这个时刻注册，改到OnHumanLogin去注册");
                return;
            }

            // int.MaxValue, the default, selects the current server time as the callback's last
            // run.
            var lastRefreshTime = int.MaxValue != lastRefreshTimeFunc ? lastRefreshTimeFunc : ManagerMediator.SystemTimeManager.ServerTime;

            var refreshTimeSpan = TimeSpan.Parse(timeString);
            var todayTimeSpanOfDayArray = new TimeSpanOfDayArray(new List<TimeSpanOfDayArrayElement>
            {
                new TimeSpanOfDayArrayElement
                {
                    TimeSpan = refreshTimeSpan,
                    Valid = true,
                },
            });

            var newRefreshAction = new RefreshData.RefreshAction
            {
                Action = refreshAction,
                LastRefreshTime = lastRefreshTime,
            };
            if (!_observers.ContainsKey(observerName))
            {
                _observers.Add(observerName, new RefreshData
                {
                    TimeSpans = new WeekTimeSpanOfDayArray(todayTimeSpanOfDayArray),
                    ActionPairs = new List<RefreshData.RefreshAction>
                    {
                        newRefreshAction,
                    },
                });
            }
            else
            {
                _observers[observerName].TimeSpans = new WeekTimeSpanOfDayArray(todayTimeSpanOfDayArray);
                _observers[observerName].ActionPairs.Add(newRefreshAction);
            }
        }

        public void AddZeroObserver(Action refreshAction, long lastRefreshTimeFunc = int.MaxValue)
        {
            // Exactly midnight, keyed "00:00:00".
            this.AddObserver("00:00:00", refreshAction, lastRefreshTimeFunc);
        }

        /// <summary>
        /// Callbacks run inside foreach over _observers and ActionPairs, so one that adds an
        /// observer triggers InvalidOperationException from the enumerator.
        /// </summary>
        public void Tick()
        {
            foreach (var pair in _observers)
            {
                if (pair.Value.Valid)
                {
                    foreach (var timeSpan in pair.Value.TimeSpans.Elements)
                    {
                        foreach (var refreshAction in pair.Value.ActionPairs)
                        {
                            if (timeSpan.IsWeek && !ManagerMediator.SystemTimeManager.NeedReset(timeSpan.WeekDay, timeSpan.TimeSpan, refreshAction.LastRefreshTime))
                            {
                                continue;
                            }

                            if (!timeSpan.IsWeek && !ManagerMediator.SystemTimeManager.NeedReset(timeSpan.TimeSpan, refreshAction.LastRefreshTime))
                            {
                                continue;
                            }

                            refreshAction.Action();
                            // This stamp is what the next NeedReset call compares against.
                            refreshAction.LastRefreshTime = ManagerMediator.SystemTimeManager.ServerTime;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// int.MaxValue for an unknown or invalid key; 0 when today's reset has passed but a
        /// callback has not run since; otherwise the time until the first element's time of day.
        /// Elements whose today reset time cannot be got are skipped.
        /// </summary>
        public long GetNextRefreshIntervalTime(string observerName)
        {
            RefreshData refreshData;
            if (!_observers.TryGetValue(observerName, out refreshData) || !refreshData.Valid)
            {
                return int.MaxValue;
            }

            foreach (var timeSpan in refreshData.TimeSpans.Elements)
            {
                if (ManagerMediator.SystemTimeManager.TryGetTodayResetTime(timeSpan.TimeSpan, out var todayResetTime))
                {
                    foreach (var refreshAction in refreshData.ActionPairs)
                    {
                        if (todayResetTime > refreshAction.LastRefreshTime &&
                            todayResetTime < ManagerMediator.SystemTimeManager.ServerTime)
                        {
                            return 0;
                        }
                    }
                }
            }

            return ManagerMediator.SystemTimeManager.GetCurrentTimeToTargerTime(refreshData.TimeSpans.Elements.First().TimeSpan);
        }
    }
}
