/*
 * Gathers particle statistics for effect objects under two roots. AnalyzeAllEffectsInGame first
 * sets the time scale to zero. It then finds transforms whose names match the effect prefixes and
 * groups them by exact name into EffectPerformanceReport entries, counting instances and live
 * particles. It also builds a running total and finally sorts the entries ascending by particle
 * count. PrintToLog, PrintToCsv and AppendCsvContent output those entries in different forms.
 * Restart sets a shared time origin that AppendCsvContent measures elapsed time from. Reports and
 * the total are never cleared, so a repeated analysis adds onto earlier counts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using com.bribevex.SDK;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.bribevex.Common
{
    /// <summary>
    /// 游戏中的Prefab数量与性能检测器
    /// </summary>
    public class PrefabPerformanceCheckerInGame
    {
        /// <summary>
        /// One entry per distinct object name. Entries persist across analyses for the life of the
        /// instance.
        /// </summary>
        private readonly List<EffectPerformanceReport> _reports;

        /// <summary>
        /// 当前帧粒子数
        /// </summary>
        private int _totalParticleCount;

        /// <summary>
        /// Static, so every instance measures elapsed time from the same moment set by Restart.
        /// </summary>
        private static float _oldTime = 0f;


        public PrefabPerformanceCheckerInGame()
        {
            _reports = new List<EffectPerformanceReport>();
        }

        /// <summary>
        /// 分析游戏里的所有特效
        /// </summary>
        public void AnalyzeAllEffectsInGame()
        {
            Time.timeScale = 0;
            //场景上的
            foreach (Transform componentsByName in TransformHelper.GetComponentsByNames<Transform>(ContextEntranceUtils.EntranceRoot.transform,
                new[] { "BFX_", "UIFX_", "SceneFX_", "ScenesFX_" }, false, true, true))
            {
                // Skips any object whose direct parent is a scene effect, so it is not listed
                // separately. Its particles are already counted through the parent's
                // GetComponentsInChildren. For example, BFX_B under SceneFX_A is counted only
                // inside SceneFX_A.
                if (componentsByName.parent.name.StartsWith("SceneFX_") || componentsByName.parent.name.StartsWith("ScenesFX_"))
                {
                    continue;
                }
                // A linear, ordinal name lookup. Two instances named "BFX_Hit" merge into one
                // report with PrefabCount 2.
                EffectPerformanceReport report = _reports.Find(item => string.Compare(item.Name, componentsByName.name, StringComparison.Ordinal) == 0);
                if (report == null)
                {
                    report = new EffectPerformanceReport {Name = componentsByName.name};
                    _reports.Add(report);
                }
                report.PrefabCount++;
                ParticleSystem[] particleSystems = componentsByName.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem particleSystem in particleSystems)
                {
                    // particleCount is the number alive in this frame, so the totals are a
                    // snapshot.
                    report.TotalParticleCount += particleSystem.particleCount;
                    _totalParticleCount += particleSystem.particleCount;
                }
            }

            // Repeats the same pass under the SDK manager object, merging into the same reports by
            // name.
            foreach (Transform componentsByName in TransformHelper.GetComponentsByNames<Transform>(UnitySDKManager.Instance.transform,
                new[] { "BFX_", "UIFX_", "SceneFX_", "ScenesFX_" }, false, true, true))
            {
                if (componentsByName.parent.name.StartsWith("SceneFX_") || componentsByName.parent.name.StartsWith("ScenesFX_"))
                {
                    continue;
                }
                EffectPerformanceReport report = _reports.Find(item => string.Compare(item.Name, componentsByName.name, StringComparison.Ordinal) == 0);
                if (report == null)
                {
                    report = new EffectPerformanceReport {Name = componentsByName.name};
                    _reports.Add(report);
                }
                report.PrefabCount++;
                ParticleSystem[] particleSystems = componentsByName.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem particleSystem in particleSystems)
                {
                    report.TotalParticleCount += particleSystem.particleCount;
                    _totalParticleCount += particleSystem.particleCount;
                }
            }

            // Sorts ascending by particle total. For totals 5 and 12 the comparison gives -7, so 5
            // comes first and the heaviest effect ends up last.
            _reports.Sort(delegate(EffectPerformanceReport report1, EffectPerformanceReport report2)
            {
                return report1.TotalParticleCount - report2.TotalParticleCount;
            });
        }

        /// <summary>
        /// 打印到log文件
        /// </summary>
        public void PrintToLog()
        {
            int count = 0;
            foreach (EffectPerformanceReport report in _reports)
            {
                LogManager.LogWarning(report.GetLog());
                count += report.TotalParticleCount;
            }
            // The printed sum is the total of all report entries, so it includes counts from every
            // analysis run on this instance.
            LogManager.LogWarning("当前帧粒子数：",count);
        }

        /// <summary>
        /// 打印到csv文件
        /// </summary>
        public void PrintToCsv()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine(EffectPerformanceReport.GetFileHead());
            foreach (EffectPerformanceReport report in _reports)
            {
                builder.AppendLine(report.GetFileContent());
            }
            // The name uses day, hour, minute and second, for example
            // "EffectPerformance05143012.csv". Two writes in the same second use the same name.
            FileUtils.WriteAllText(PathUtils.AssetsPath + "EffectPerformance" + DateTime.Now.ToString("ddHHmmss", CultureInfo.InvariantCulture) + ".csv", builder.ToString());
        }
        
        public static void Restart()
        {
            _oldTime = Time.time;
            // Also gives LogManager the same origin, so both measure time from one reset.
            LogManager._oldTime = _oldTime;
        }

        /// <summary>
        /// 添加性能数据到Append中
        /// </summary>
        public void AppendCsvContent(StringBuilder builder)
        {
            // For example, FPS 60, Time.time 12.3456 and _oldTime 2 give "\n60\t10.346\t" followed
            // by the particle total.
            builder.AppendFormat("\n{0}\t{1}\t{2}", WFPS.instance.FPS, Math.Round(Time.time - _oldTime, 3), _totalParticleCount);

            // Walks backwards over the ascending list, so the heaviest effect is written first.
            for (int i = _reports.Count - 1; i >= 0; i--)
            {
                builder.AppendFormat("\t{0}", _reports[i].GetFileContent());
            }
        }
    }
}
