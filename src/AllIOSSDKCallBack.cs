/*
 * Takes the JSON string the iOS channel SDK sends back, parses it into SDKData and stores it on
 * the LoginModel singleton. When the result flag is true, it acts on the action name. "initsdk"
 * marks AllIOSSDKManager as initialised. "login" sets haveLogin and passes the data to
 * AllSDKCallBack.DoLogin. "logout" clears haveLogin and dispatches the relogin signal. Any other
 * action is logged as an error.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.Game.Login;
using UnityEngine;

/// <summary>
/// iOS渠道SDK回调: 解析SDK返回的JSON(SDKData)并分发
/// </summary>
public static class AllIOSSDKCallBack
{
    public static void OnSDKCallBack(string result)
    {
        LogManager.LogWarning("OnIOSSDKCallBack", result);
        var d = JsonUtility.FromJson<SDKData>(result);
        if (null == d)
        {
            return;
        }
        // The data is stored before the result check, so a failed call still replaces the previous
        // SDKData.
        Singleton<LoginModel>.Instance.SDKData = d;
        if (!d.result)
        {
            LogManager.LogError("iOS SDK return failed : " + d.action + " : ", result);
            return;
        }
        switch (d.action)
        {
            case "initsdk":
                AllIOSSDKManager.IsInit = true;
                break;
            case "login":
                AllIOSSDKManager.haveLogin = true;
                AllSDKCallBack.DoLogin(d);
                break;
            case "logout":
                AllIOSSDKManager.haveLogin = false;
                Singleton<LoginSignalManager>.Instance.CommandSignalManager.ReloginSignal.Dispatch();
                break;
            default:
                LogManager.LogError("iOS SDK return error : have not deal with the action : ", d.action);
                break;
        }
    }
}
