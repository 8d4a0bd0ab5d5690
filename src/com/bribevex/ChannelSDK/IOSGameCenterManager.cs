/*
 * Wraps two native Game Center functions linked into the iOS player through "__Internal". Init
 * resets the authenticated flag and, only on an iPhone player, calls the native authenticate and
 * keeps its result. ReportScore sends a score only while that flag is true. Exceptions from either
 * native call are caught and logged as warnings, so neither method throws them.
 */
using System;
using System.Runtime.InteropServices;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.ChannelSDK
{
    /// <summary>
    /// iOS Game Center: 登录本地玩家, 向排行榜提交分数; 只在iOS设备上可用
    /// </summary>
    public static class IOSGameCenterManager
    {
        /// <summary>
        /// Stays false until Init runs on iOS and the native authenticate returns true; a caught
        /// exception leaves it false.
        /// </summary>
        private static bool s_IsAuthenticated;

        [DllImport("__Internal")]
        private static extern bool GameCenterAuthenticate();

        [DllImport("__Internal")]
        private static extern void GameCenterReportScore(string leaderboardId, long score);

        public static void Init()
        {
            // Reset first, so a later Init on another platform, or one that throws, cannot leave
            // an earlier true in place.
            s_IsAuthenticated = false;
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                LogManager.LogWarning("Game Center is only on iOS devices");
                return;
            }
            try
            {
                s_IsAuthenticated = GameCenterAuthenticate();
            }
            catch (Exception e)
            {
                LogManager.LogWarning("Game Center authenticate failed: ", e.Message);
            }
        }

        public static void ReportScore(string leaderboardId, long score)
        {
            if (!s_IsAuthenticated)
            {
                LogManager.LogWarning("Game Center not authenticated, score not reported: ", leaderboardId, score);
                return;
            }
            try
            {
                GameCenterReportScore(leaderboardId, score);
            }
            catch (Exception e)
            {
                LogManager.LogWarning("Game Center report score failed: ", e.Message);
            }
        }
    }
}
