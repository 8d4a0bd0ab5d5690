/*
 * Bridges game code to an Android Java SDK. Each public call builds a JSON string by concatenation
 * and hands it, with an API name, to CallSDK. CallSDK invokes the static callSdkMethod on the Java
 * class currently named by JavaSDKClassName. Several methods set that name to "cn.kx.sdk.UnitySdk"
 * before calling, and the value persists. Because Register runs inside InitSDK, later calls such
 * as login or charge target that class too. The report helpers all funnel into TDDataReport with a
 * fixed event id and label. Java results are only logged and never returned, and exceptions are
 * swallowed inside CallSDK.
 */
using UnityEngine;
using System;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.UI;
using com.bribevex.Common;
using UnityEngine.UI;
using com.bribevex.nativecode;
using com.bribevex.nativecode.android;
using com.bribevex.SDK.RedPacket;
using Platform = com.bribevex.ChannelSDK.Platform;

namespace com.bribevex.ChannelSDK
{
    public class AllSDKManager
    {
        /// <summary>
        /// In this class, only YYBAutoLogin reads this value.
        /// </summary>
        public static Platform PlatformId = Platform.NONE;
        public static bool IsDebug = false;

        /// <summary>
        /// True when the native package name equals "cn.word.idiom". Init in this class skips its
        /// debug check for that package, while the iOS manager treats this as debug mode.
        /// </summary>
        public static bool IsDefault
        {
            get
            {
                return NativeCodeGlobalInterface.GetPackageName().Equals("cn.word.idiom");
            }
        }

        public static int YYBChargeID = 0;
        public static int YYBFailNum = 0;

        /// <summary>
        /// android调用java的接口类名
        /// </summary>
        private static string JavaSDKClassName = "com.cstolua.lib.AllInOneSdk";

        /// <summary>
        /// Chooses between the plain and the automatic login request in YYBAutoLogin.
        /// </summary>
        public static bool haveLogin = false;
        public static bool isInit = false;
        public static long LastServerTime;
        /// <summary>
        /// Runs its startup chain at most once. Order matters: SDKData is created before the report
        /// is sent, and Register runs last. Register needs the red-packet player id and leaves
        /// JavaSDKClassName pointing at UnitySdk.
        /// </summary>
        public static void InitSDK()
        {
            if (isInit)
            {
                return;
            }
            // The flag is set before any work. A second call, including one made while startup is
            // still running, therefore returns at once.
            isInit = true;

            IdiomSDKManager.InitSDK();

            // Existing SDKData is kept. A new instance is created only when none exists yet.
            if (Singleton<LoginModel>.Instance.SDKData == null)
            {
                Singleton<LoginModel>.Instance.SDKData = new SDKData();
            }
            AllSDKCallBack.DoReport();
            Init();
            IOSGameCenterManager.Init();
            Register(RedPacketManager.Instance.playerId.ToString());
        }

        public static void InitAndroid()
        {
            // InitSDK does not call this method. It sends "initSDK" with the configured F value,
            // for example {"FValue":"abc"}.
            JavaSDKClassName = "cn.kx.sdk.UnitySdk";
            CallSDK("initSDK", "{\"FValue\":\"" + ConfigManager.AppInfoConfig.GetAppFValue() + "\"}");
        }

        public static void Register(string userid)
        {
            JavaSDKClassName = "cn.kx.sdk.UnitySdk";
            // A user id of "42" produces {"uid":"42"}.
            CallSDK("Register", "{\"uid\":\"" + userid + "\"}");
        }
        

        /// <summary>
        /// Holds the field that asked for the native keyboard, so that SetInputField can later
        /// write the returned text into it.
        /// </summary>
        private static InputField currentInput;
        public static void ShowKeyboard(InputField input, string info)
        {
            // The field is stored before the native call, so a reply arriving after it still finds
            // its target.
            currentInput = input;
            JavaSDKClassName = "cn.kx.sdk.UnitySdk";
            CallSDK("keyboard", "{\"text\":\"" + info + "\"}");
        }

        /// <summary>
        /// Replaces the whole text of the last field passed to ShowKeyboard. Does nothing if
        /// ShowKeyboard was never called.
        /// </summary>
        public static void SetInputField(string info)
        {
            if (currentInput != null)
                currentInput.text = info;
        }

        public static void showTuiaAD(string flag)
        {
            JavaSDKClassName = "cn.kx.sdk.UnitySdk";

            // Sends the API name "showTuiqAD" with the flag and the player id. For example, flag
            // "a" and player 9 give {"key":"a","id":"9"}. It then records the same flag as an
            // interaction report.
            CallSDK("showTuiqAD", "{\"key\":\"" + flag + "\",\"id\":\"" + RedPacketManager.Instance.playerId.ToString() + "\"}");

            RewardHudongReport("hudong", flag);
        }
        
        public static void showTuoKeAD(string key,string value)
        {
            JavaSDKClassName = "cn.kx.sdk.UnitySdk";

            // Same request shape as showTuiaAD with an extra value field. No report is sent
            // afterwards.
            CallSDK("showTuoKeAD", "{\"key\":\"" + key + "\",\"id\":\"" + RedPacketManager.Instance.playerId.ToString() + "\",\"value\":\"" + value + "\"}");
        }


        public static void CloseRedReport()
        {
            TDDataReport("hongClose", "激励", "close", "close");
        }

        /// <summary>
        /// This and the other report helpers differ only in the fixed event id and label they pass
        /// to TDDataReport. Key and value go through unchanged.
        /// </summary>
        public static void RewardHudongReport(string key, string value)
        {
            TDDataReport("HuDongAD", "激励互动", key, value);
        }

        public static void RewardReport(string key, string value)
        {
            TDDataReport("Reward_Video", "激励视频", key, value);
        }

        public static void FullScreenReport(string key, string value)
        {
            TDDataReport("Full_Screen", "插屏视频", key, value);
        }

        public static void NativeADReport(string key, string value)
        {
            TDDataReport("Native_AD", "信息流", key, value);
        }



        public static void BuildingReport(string key, string value)
        {
            TDDataReport("Building", "建筑升级", key, value);
        }

        public static void PlayerReport(string key, string value)
        {
            TDDataReport("Player", "角色升级", key, value);
        }

        public static void FriendReport(string key,string value) 
        {
            TDDataReport ("Friend", "寻仙", key, value);
        }

        public static void DataReport(string key, string value)
        {
                TDDataReport("Level_Change", "等级汇报", key, value);
                // The score step parses value with long.Parse. A non-numeric value throws
                // FormatException there, after the TD report has already been sent.
                IOSGameCenterManager.ReportScore("level", long.Parse(value));
        }
        public static void RequestStoreReview()
        {}

        /// <summary>
        /// Builds the tracking payload by concatenation. For example, Building, its label, "lv" and
        /// "5" give {"id":"Building", "label":"建筑升级", "key":"lv", "value":"5"}.
        /// </summary>
        public static void TDDataReport(string eventid, string eventlabel, string key, string value)
        {
			JavaSDKClassName = "cn.kx.sdk.UnitySdk";
			CallSDK("tdReport", "{\"id\":\"" + eventid + "\", \"label\":\"" + eventlabel + "\", \"key\":\"" + key + "\", \"value\":\"" + value + "\"}");
        }

        //登录
        public static void Login(string autologin = "false", string yybtype = "0")
        {
            // Uses whatever JavaSDKClassName is current. Arguments "true" and "0" give
            // {"autologin":"true","yybtype":"0"}.
            CallSDK("login", "{\"autologin\":\"" + autologin + "\",\"yybtype\":\"" + yybtype + "\"}");

        }

        //注销
        public static void Logout()
        {
            CallSDK("logout", "{}");

        }

        //支付
        public static void Charge(string orderID, string productName, string zoneId, string roleId, string productPrice, string callbackInfo,
                                                       string productId = "0", string roleName = "0", string roleLevel = "0", string coinBalance = "0", string userVipLevel = "0", string userGang = "0", string zoneName = "", string count = "")
        {
            // All fourteen fields are sent as strings. Unlike the iOS path, the price is not
            // converted and the product name is passed as given.
            CallSDK("charge", "{\"orderID\":\"" + orderID + "\",\"productName\":\"" + productName + "\", \"zoneId\":\"" + zoneId + "\", \"roleId\":\"" + roleId + "\", \"productPrice\":\"" + productPrice + "\", \"callbackInfo\":\"" + callbackInfo + "\", \"productId\":\"" + productId + "\", \"roleName\":\"" + roleName + "\", \"roleLevel\":\"" + roleLevel + "\", \"coinBalance\":\"" + coinBalance + "\", \"userVipLevel\":\"" + userVipLevel + "\", \"userGang\":\"" + userGang + "\", \"zoneName\":\"" + zoneName + "\", \"count\":\"" + count + "\"}");
        }

        //获取平台
        public static void GetPlatform()
        {
            CallSDK("getPlatform", "{}");

        }

        //获取支付平台
        public static void GetChargePlatform()
        {
            CallSDK("getChargePlatform", "{}");

        }


        public static void GetIsLogined()
        {
            CallSDK("getIsLogined", "{}");

        }

        //角色数据
        public static void SetRoleData(string roleId = "0", string roleName = "0", string roleLevel = "0", string zoneId = "0", string zoneName = "0", string userGang = "", string userBalances = "0", string userVipLevel = "0", string roleCreateTime = "0", string roleLevelMTime = "-1", string userGangId = "", string rolePower = "", string isCreate = "false")
        {
            CallSDK("setRoleData", "{\"roleId\":\"" + roleId + "\",\"roleName\":\"" + roleName + "\",\"roleLevel\":\"" + roleLevel + "\",\"zoneId\":\"" + zoneId + "\",\"zoneName\":\"" + zoneName + "\",\"userGang\":\"" + userGang + "\",\"userBalances\":\"" + userBalances + "\",\"userVipLevel\":\"" + userVipLevel + "\",\"roleCreateTime\":\"" + roleCreateTime + "\",\"roleLevelMTime\":\"" + roleLevelMTime + "\",\"userGangId\":\"" + userGangId + "\",\"rolePower\":\"" + rolePower + "\",\"isCreate\":\"" + isCreate + "\"}");

        }



        //分享
        public static void Share()
        {
            CallSDK("share", "{}");

        }

        //功能是否支持
        public static void IsFunctionSupported(string functionName = "")
        {
            CallSDK("isFunctionSupported", "{\"functionName\":\"" + functionName + "\"}");

        }
        //获取BundleID
        public static void GetBundleID()
        {
            CallSDK("getBundleID", "{}");

        }
        //获取账号
        public static void GetAccountId()
        {
            CallSDK("getAccountId", "{}");
        }

        //账号切换
        public static void AccountSwitch()
        {
            CallSDK("accountSwitch", "{}");
        }
        //获取Metadata
        public static void GetMetadata()
        {
            CallSDK("getMetadata", "{}");

        }

        //获取MAC地址
        public static void GetMAC()
        {
            CallSDK("getMAC", "{}");

        }

        //获取IMEI(设备识别码)
        public static void GetIMEI()
        {
            CallSDK("getIMEI", "{}");

        }

        //TD++事件测试
        public static void SendTrackEvent(string eventName = "eventName")
        {
            CallSDK("sendTrackEvent", "{\"eventName\":\"" + eventName + "\"}");
        }

        //跳转到应用商店评分
        public static void GoMarket()
        {
            CallSDK("goMarket", "{}");
        }

        //获取设备型号
        public static void GetDeviceModel()
        {
            CallSDK("getDeviceModel", "{}");
        }

        public static void GetDeviceVersion()
        {
            CallSDK("getDeviceVersion", "{}");
        }

        //AppStore
        //获取设备唯一标识符
        public static void GetDeviceIDFA()
        {
            CallSDK("getDeviceIDFA", "{}");
        }

        public static void GetOpenUDID()
        {
            CallSDK("getOpenUDID", "{}");
        }
        //YYB
        //腾讯报名会  记录下用户充值过
        public static void YYBPaySuccess()
        {
            CallSDK("yybPaySuccess", "{}");
        }

        //实名认证
        public static void getCertificationInfo()
        {
            CallSDK("getCertificationInfo", "{}");

        }

        //反射调用Android方法
        private static void CallSDK(string apiname, string args)
        {

            // Logs the API name and its arguments before the call, so the request can be traced
            // even when the call itself fails.
            LogManager.LogWarning("Call SDK", apiname, args);
            try
            {
                // A fresh AndroidJavaClass is created on every call from the current class name. A
                // call made before Register sees the initial class name.
                AndroidJavaClass cls = new AndroidJavaClass(JavaSDKClassName);
                // Every API goes through one static Java entry point, which dispatches on apiname.
                // The string it returns is logged here and not passed back, so every public method
                // in this class returns void.
                string response = cls.CallStatic<string>("callSdkMethod", apiname, args);
                LogManager.LogWarning(apiname, ",", response);
            }
            catch
            {
                // Any exception, such as the class being unavailable, is reduced to this one
                // warning. The caller cannot tell that the call failed.
                LogManager.LogWarning("SDK method");
            }
        }

        private static void Init()
        {
            // For the "cn.word.idiom" package the method returns before the check, so IsDebug
            // keeps its prior value (false unless set elsewhere).
            if ("cn.word.idiom".Equals(NativeCodeGlobalInterface.GetPackageName()))
            {
                return;
            }


            string androidVersionString = Common.Version.GetAndroidAppVersion();
            string debugVersion = ConfigManager.AppInfoConfig.GetAppDebugVersion();
            LogManager.LogWarning("初始化 ", debugVersion, androidVersionString.Equals(debugVersion));

            // Only an exact string match between the app version and the debug version enables
            // debug mode.
            if (androidVersionString.Equals(debugVersion))
            {
                AllSDKManager.IsDebug = true;

            }
            else
            {
                AllSDKManager.IsDebug = false;
            }

        }
        public static void YYBAutoLogin()
        {
            // Nothing happens unless PlatformId is YYB.
            if (PlatformId == Platform.YYB)
            {
                if (haveLogin)
                {
                    // A user who has already logged in gets a plain login request with autologin
                    // "false".
                    AllSDKManager.Login("false");
                }
                else
                {
                    // Turns on the wait-for-server indicator before requesting automatic login.
                    Singleton<UIModel>.Instance.IsShowWaitServerResponse = true;
                    AllSDKManager.Login("true");
                }
            }
        }
    }
}
