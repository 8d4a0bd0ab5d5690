/*
 * While enabled, this component is LogManager's console sink and keeps the log list bounded.
 * Disabling it passes null, which clears whichever console delegate was set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 游戏内日志控制台：启用时接收 LogManager 的日志，保留最近 MaxCount 条
    /// </summary>
    public class ShowLog : MonoBehaviour
    {
        private const int MaxCount = 200;

        public readonly List<LogManager.ConsoleLogData> Logs = new List<LogManager.ConsoleLogData>();

        private void OnEnable()
        {
            LogManager.Instance.SetAddLogInConsoleDelegate(AddLog);
        }

        private void OnDisable()
        {
            LogManager.Instance.SetAddLogInConsoleDelegate(null);
        }

        private void AddLog(LogManager.ConsoleLogData logData)
        {
            Logs.Add(logData);
            if (Logs.Count > MaxCount)
            {
                // Drops the oldest entries, so adding the 201st log removes one from the front.
                Logs.RemoveRange(0, Logs.Count - MaxCount);
            }
        }
    }
}
