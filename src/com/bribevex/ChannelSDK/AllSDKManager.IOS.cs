/*
 * Routes iOS login, logout, purchase, role-data and startup calls according to the static
 * PlatformId. With IOSQUICK, login, logout and purchase go straight to IOSCallBack handlers. With
 * IOSAPPSTORE, they go to NativeCodeGlobalInterfaceIOS instead. Any other PlatformId value makes
 * those methods do nothing. InitSDK must run first: it sets IsDebug from a version comparison and
 * starts the native layer for the store build.
 */
using UnityEngine;
using System;
using com.bribevex.Common;
using com.bribevex.nativecode.ios;
using com.bribevex.Context.Game.Login;
using UnityEngine.UI;

namespace com.bribevex.ChannelSDK
{
    public class AllIOSSDKManager
    {
        /// <summary>
        /// Every routing method branches on this value. IOSQUICK and IOSAPPSTORE are the only
        /// values with any effect.
        /// </summary>
        public static IOSPlatform PlatformId = IOSPlatform.IOSAPPSTORE;

        public static  bool IsInit = false;
        public static bool IsDebug = false;
        public static bool haveLogin = false;

        public static long LastServerTime;
        public static void InitSDK()
        {
            Init();
        }

        //登录
        public static void Login() 
        {
            LogManager.Log("Login ", PlatformId);

            if (PlatformId == IOSPlatform.IOSQUICK)
            {
                IOSCallBack.OnLogin();
            }
            else if (PlatformId == IOSPlatform.IOSAPPSTORE)
            {
                // The app-store login takes the configured F value from AppInfoConfig as its only
                // argument.
                NativeCodeGlobalInterfaceIOS.Login(ConfigManager.AppInfoConfig.GetAppFValue());
            }

        }

        //注销
        public static void Logout()
        {
            LogManager.Log("logout ");

            if (PlatformId == IOSPlatform.IOSQUICK)
            {
                IOSCallBack.OnLogout();
            }
            else if (PlatformId == IOSPlatform.IOSAPPSTORE)
            {
                NativeCodeGlobalInterfaceIOS.Logout();
            }

        }

        //支付
        public static void Charge(string orderID, string productName, string zoneId, string roleId, string productPrice, string callbackInfo,
                                                       string productId = "0", string roleName = "0", string roleLevel = "0", string coinBalance = "0", string userVipLevel = "0", string userGang = "0" ,string zoneName = "", string count = "", string roleCreateTime = "0",string iosproductid= "0")
        {
            LogManager.Log("Unity Charge ", PlatformId);

            if (PlatformId == IOSPlatform.IOSQUICK)
            {
                // The caller's productName is not passed on. The text-dictionary string is sent in
                // its place, and iosproductid is not used on this branch.
                IOSCallBack.OnIAP(orderID, ManagerMediator.DataManager.TextDict.GetString(TextDictType.JinTiao), zoneId, roleId, productPrice, callbackInfo, productId, roleName, roleLevel, coinBalance, userVipLevel, userGang, zoneName, count, roleCreateTime);
            }
            else if (PlatformId == IOSPlatform.IOSAPPSTORE)
            {
                
                // Packs the ids into one '#'-joined string for the native callback. For example,
                // callbackInfo "cb", roleId "7", zoneId "2", productId "5" and orderID "o1" give
                // "cb#7#2#5#o1".
                string mTempCallbackInfo =  callbackInfo + "#" + roleId + "#" + zoneId + "#" + productId + "#" + orderID; 
                // The price is converted to an int here, and iosproductid is used as the store
                // product id. As on the other branch, productName is replaced by the dictionary
                // text.
                NativeCodeGlobalInterfaceIOS.OnIAP(orderID, zoneId, zoneName, roleName, roleId, ManagerMediator.DataManager.TextDict.GetString(TextDictType.JinTiao), StringUtils.ToInt(productPrice), mTempCallbackInfo, iosproductid);
            }

        }

        public static void GetIsLogined()
        {

        }

        //角色数据
        public static void SetRoleData(string roleId = "0", string roleName = "0", string roleLevel = "0", string zoneId = "0", string zoneName = "0", string userGang = "", string userBalances = "0", string userVipLevel = "0", string roleCreateTime = "0", string roleLevelMTime = "-1", string userGangId = "0", string rolePower = "0")
        {
            // Only the app-store build forwards role data, and it sends only name, id, zone and
            // level. The other parameters are accepted and ignored.
            if (PlatformId == IOSPlatform.IOSAPPSTORE)
            {
                NativeCodeGlobalInterfaceIOS.SetRoleData(roleName, roleId, zoneId, roleLevel);
            }

        }

        //账号切换
        public static void AccountSwitch()
        {

        }

        //实名认证
        public static void getCertificationInfo()
        {

        }


        private static void Init()
        {
            string androidVersionString = Common.Version.GetAndroidAppVersion();
            string debugVersion = ConfigManager.AppInfoConfig.GetAppDebugVersion();
            LogManager.LogWarning("初始化 ", androidVersionString, debugVersion, androidVersionString.Equals(debugVersion));

            // Debug mode is on when the app version string equals the configured debug version,
            // for example "1.2.3" and "1.2.3". It is also on when AllSDKManager.IsDefault reports
            // the default package.
            if (androidVersionString.Equals(debugVersion) || AllSDKManager.IsDefault)
            {
                AllIOSSDKManager.IsDebug = true;
    
            }
            else
            {
                AllIOSSDKManager.IsDebug = false;
            }
            if (PlatformId == IOSPlatform.IOSAPPSTORE)
            {
                // The native layer is initialised only for the app-store platform, after IsDebug
                // has been decided.
                NativeCodeGlobalInterfaceIOS.Init();
            }
        }
    }
}
