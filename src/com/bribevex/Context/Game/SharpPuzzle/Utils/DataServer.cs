/*
 * Sends analytics events. Each method passes a fixed event id, label, key and a string value to
 * AllSDKManager.TDDataReport. ReportOpenRedPackage has an empty body and sends nothing.
 */
using UnityEngine;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using DataPacker;

namespace com.bribevex.Context.Game.SharpPuzzle.Utils
{
    /// <summary>
    /// 数据上报
    /// </summary>
    public class DataServer
    {
        public static void ReportGamePlay(string value)
        {
            AllSDKManager.TDDataReport("GamePlay","开始游戏","Start",value);
        }

        public static void ReportGuideDone(string value)
        {
            AllSDKManager.TDDataReport("Guide","引导完成","HasDone",value);
        }

        public static void ReportOpenRedPackage(string value)
        {
        }

        public static void ReportGameTime(long value)
        {
            string msgReceiveTime = "";
            // Under 60 seconds the value is sent as, for example, "45s". Otherwise value / 60 is
            // long integer division before rounding, so both 150 and 179 are sent as "2m".
            if(value < 60)
            {
                msgReceiveTime = $"{value}s";
            }else
            {
                msgReceiveTime = $"{Mathf.Round(value / 60)}m";
            }
            AllSDKManager.TDDataReport("GameTime","游戏时长","Time",msgReceiveTime);
        }
    }
}
