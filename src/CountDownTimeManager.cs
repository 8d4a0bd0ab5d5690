/*
 * Runs named countdown timers off real time since startup. Each Add call drops any old entry with
 * the same key, calls its callback once with the whole duration, and starts the entry. Tick, once
 * more than a second of real time has passed since its last run, marks expired entries and calls
 * each active callback with the seconds left. The timers live in a static list on the nested
 * class, so all instances share them. Expired entries stay in the list until RemoveFromTimeCalc
 * deletes them.
 */
using System.Collections.Generic;
using UnityEngine;

public class CountDownTimeManager : com.bribevex.Common.Singleton<CountDownTimeManager>
{
    /// <summary>
    /// One timer entry. Lookups scan the shared list in order and compare keys as strings.
    /// </summary>
    private class TimeCalc
    {
        public static bool ContainsKey(string key)
        {
            for (int i = 0; i < TimeCalcList.Count; i++)
            {
                if (TimeCalcList[i].key == key)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null when the key is absent, otherwise the first entry whose key matches.
        /// </summary>
        public static TimeCalc GetTimeCalc(string key)
        {
            if (!ContainsKey(key))
            {
                return null;
            }
            for (int i = 0; i < TimeCalcList.Count; i++)
            {
                TimeCalc t = TimeCalcList[i];
                if (t.key == key)
                {
                    return t;
                }
            }
            return TimeCalcList[0];
        }

        public TimeCalc(string key)
        {
            this.key = key;
        }

        public TimeCalc()
        {
        }

        /// <summary>
        /// Keys stay unique because AddEveryDelegateToTimeCalc removes an existing key before it
        /// adds a new entry.
        /// </summary>
        public static readonly List<TimeCalc> TimeCalcList = new List<TimeCalc>();

        public string key;
        public bool IsOverTime;
        public float StartTime;
        public float OverTimeDuration;
        /// <summary>
        /// Tick only looks at entries set to 1, and Add always sets 1.
        /// </summary>
        public int DelegateMode;
        public TimeCalcIntDelegate TimeCalcInt_Delegate;
    }

    public delegate void TimeCalcIntDelegate(int x);

    /// <summary>
    /// Starts at 0, so the first Tick that runs more than a second after startup goes ahead.
    /// </summary>
    private float _timeCalcLastTime;

    private void StopCalc(string key)
    {
        if (!TimeCalc.ContainsKey(key))
        {
            return;
        }
        TimeCalc.GetTimeCalc(key).IsOverTime = true;
        TimeCalc.GetTimeCalc(key).StartTime = -1;
    }

    /// <summary>
    /// Gives -1 when the key is absent or the timer is stopped. For example, an entry started at
    /// 10.0 reads 3.4 when the real time is 13.4.
    /// </summary>
    public float GetCalcTime(string key)
    {
        if (!TimeCalc.ContainsKey(key))
        {
            return -1;
        }
        else if(TimeCalc.GetTimeCalc(key).StartTime < 0)
        {
            return -1;
        }
        return Time.realtimeSinceStartup - TimeCalc.GetTimeCalc(key).StartTime;
    }

    private bool IsTimeCalcKeyExist(string key)
    {
        return TimeCalc.ContainsKey(key);
    }

    public bool AddEveryDelegateToTimeCalc(CountDownTimeDefine.CountDownType key, float duration, TimeCalcIntDelegate intDelegate = null)
    {
        return AddEveryDelegateToTimeCalc(key.ToString(), duration, intDelegate);


    }

    /// <summary>
    /// The callback runs before the duration check. A duration of 0 therefore calls it with 0, adds
    /// no entry and returns false, and any earlier timer with that key has already been removed.
    /// </summary>
    public bool AddEveryDelegateToTimeCalc(string key, float duration, TimeCalcIntDelegate intDelegate = null)
    {
        //已经存在则刷新时间
        if (IsTimeCalcKeyExist(key))
        {
            RemoveFromTimeCalc(key);
        }

        if (TimeCalc.ContainsKey(key))
        {
            return false;
        }
        if (intDelegate != null)
        {
            intDelegate((int)duration);
        }
        if (duration <= 0)
        {
            return false;
        }

        TimeCalc.TimeCalcList.Add(new TimeCalc()
        {
            key = key,
            IsOverTime = true,
            StartTime = -1,
            OverTimeDuration = duration,
            TimeCalcInt_Delegate = intDelegate,
            DelegateMode = 1
        });

        StartCalc(key);
        return true;
    }

    /// <summary>
    /// Returns the generated key even when nothing was added because the duration was zero or less.
    /// </summary>
    public string AddEveryDelegateToTimeCalc(float duration, TimeCalcIntDelegate intDelegate = null)
    {
        string key = com.bribevex.ManagerMediator.GuidGenerator.GenerateGUID(com.bribevex.Common.ObjectType.CountDown).ToString();
        AddEveryDelegateToTimeCalc(key, duration, intDelegate);
        return key;
    }

    private void StartCalc(string key)
    {
        if (!TimeCalc.ContainsKey(key))
        {
            return;
        }
        TimeCalc.GetTimeCalc(key).IsOverTime = false;
        TimeCalc.GetTimeCalc(key).StartTime = Time.realtimeSinceStartup;
    }

    public bool RemoveFromTimeCalc(CountDownTimeDefine.CountDownType key)
    {
        return RemoveFromTimeCalc(key.ToString());
    }

    /// <summary>
    /// Returns false when the key is absent. Otherwise it marks the entry stopped and then takes it
    /// out of the list.
    /// </summary>
    public bool RemoveFromTimeCalc(string key)
    {
        StopCalc(key);
        if (!TimeCalc.ContainsKey(key))
        {
            return false;
        }

        TimeCalc.TimeCalcList.Remove(TimeCalc.GetTimeCalc(key));
        return true;
    }


    /// <summary>
    /// Callbacks run on a copy of the active entries, so a callback that adds or removes timers
    /// does not change the list being looped over.
    /// </summary>
    public void Tick(float deltaTimeInSecond)
    {
        if (Time.realtimeSinceStartup - _timeCalcLastTime <= 1)
        {
            return;
        }
        
        List<TimeCalc> timeCalcTmp = new List<TimeCalc>();
        foreach (TimeCalc item in TimeCalc.TimeCalcList)
        {
            if (item.DelegateMode != 1)
            {
                continue;
            }
            if (item.StartTime < 0 || item.IsOverTime)
            {
                continue;
            }
            timeCalcTmp.Add(item);
        }


        for (int i = 0; i < timeCalcTmp.Count; i++)
        {
            // An entry expires once the elapsed time is strictly greater than its duration, and
            // its callback still runs on that Tick. For duration 10 started at 100, a Tick at
            // 105.3 passes 10-5=5, and a Tick at 111.5 marks it over and passes 10-11=-1.
            if (Time.realtimeSinceStartup - timeCalcTmp[i].StartTime > timeCalcTmp[i].OverTimeDuration)
            {
                timeCalcTmp[i].IsOverTime = true;
            }

            if (timeCalcTmp[i].TimeCalcInt_Delegate != null)
            {
                timeCalcTmp[i].TimeCalcInt_Delegate((int)timeCalcTmp[i].OverTimeDuration - (int)GetCalcTime(timeCalcTmp[i].key));
            }
        }

        _timeCalcLastTime = Time.realtimeSinceStartup;
    }
}
