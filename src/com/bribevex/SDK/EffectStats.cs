/*
 * Counts how often each effect resource path is reported through the shared singleton instance.
 * For each path it also records the first and last report times in unscaled time, which ignores
 * Time.timeScale. Print sorts the entries by count, highest first, and logs one line per path plus
 * totals. Clear forgets everything.
 */
using System.Collections.Generic;
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    public class EffectStats : Singleton<EffectStats>
    {
        private class SingleEffect
        {
            // 效果名
            public readonly string EffectName;

            // 出现次数
            public int EffectCount;

            // 出现的时间
            public readonly float EffectTime;

            // 最后一次出现的时间
            public float LastTime;

            public SingleEffect(string name, int count)
            {
                EffectName = name;
                EffectCount = count;
                EffectTime = Time.unscaledTime;
                LastTime = EffectTime;
            }
            public void AddCount()
            {
                ++EffectCount;
                LastTime = Time.unscaledTime;
            }
        }

        private readonly List<SingleEffect> _singleEffects = new List<SingleEffect>();


        public void Stats(string resourcePath)
        {
            // Matching is exact and case-sensitive on the full path, so two spellings of one path
            // are counted separately.
            SingleEffect se = _singleEffects.Find(obj => { return obj.EffectName.Equals(resourcePath); });
            if (se != null)
            {
                se.AddCount();
                return;
            }
            se = new SingleEffect(resourcePath, 1);
            _singleEffects.Add(se);
        }

        /// <summary>
        /// Sorts the stored list in place, so the order stays changed after the call. Time is the
        /// average gap per report: first at 10s, last at 16s with count 3 gives 6/3 = 2. Every
        /// count starts at 1, so the division never hits zero.
        /// </summary>
        public void Print()
        {
            _singleEffects.Sort(CompareFun);
            string result = "EffectStats:\n";
            int sum = 0;
            for (int i = 0; i < _singleEffects.Count; i++)
            {
                result += "Name:" + _singleEffects[i].EffectName + ",Count:" + _singleEffects[i].EffectCount
                    + ",Time:" + (_singleEffects[i].LastTime - _singleEffects[i].EffectTime) / _singleEffects[i].EffectCount + ";\n";
                sum += _singleEffects[i].EffectCount;
            }
            result += "All:" + sum + ", Num:" + _singleEffects.Count + "\n";
            LogManager.Log(result);
        }

        /// <summary>
        /// Nulls go last, higher counts go first, and equal counts compare as 0. List.Sort is not
        /// stable, so ties may come out in any order.
        /// </summary>
        private int CompareFun(SingleEffect se1, SingleEffect se2)
        {
            if (se1 == null && se2 == null)
            {
                return 0;
            }
            if (se1 == null)
            {
                return 1;
            }
            if (se2 == null)
            {
                return -1;
            }
            if (se1.EffectCount < se2.EffectCount)
            {
                return 1;
            }
            if (se1.EffectCount > se2.EffectCount)
            {
                return -1;
            }
            return 0;
        }

        public void Clear()
        {
            _singleEffects.Clear();
        }

    }
}
