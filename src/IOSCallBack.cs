/*
 * Receives callbacks from the iOS native layer and forwards their JSON to AllIOSSDKCallBack.
 * loginVerify sends a blocking HTTP GET with query parameters built by paramBuilder. It parses a
 * colon-separated reply, and a reply starting with "ok" becomes a synthetic login message that
 * goes back into OnSDKCallBack. The other handlers show an exit confirmation or pause and resume
 * scaled time, and several hooks have empty bodies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.UI;
using com.bribevex.ChannelSDK;
using com.bribevex.SDK.RedPacket;
using System.Net;
using System.Text;

public class IOSCallBack
{
    const string server = "http://login.example:61821/game/";
    private static string PRODUCT_CODE= "YOUR_PRODUCT_CODE";
    private string _loginVerifyURL = "http://login.example:61821/game//login";
    /// <summary>
    /// Passes the raw string on unchanged.
    /// </summary>
    public void OnSDKCallBack(string result)
    {
        AllIOSSDKCallBack.OnSDKCallBack(result);
	}

    public static void OnLogin()
    {
        if (AllIOSSDKManager.IsInit)
        {
        }
    }

    /// <summary>
    /// GetResponse is synchronous, so the calling thread waits for the server. Any exception, such
    /// as a network error or an "ok" reply with fewer than five fields, is caught and logged, and
    /// then no callback is sent.
    /// </summary>
    private void loginVerify(string code, string token, string uid)
    {
        string param = "";
        // Uses server time from SystemTimeManager as the timestamp, not the device clock.
        long time = com.bribevex.ManagerMediator.SystemTimeManager.ServerTime;
        var dic = new Dictionary<string, string>();
        dic.Add("platform", "quicksdk");
        dic.Add("token", token);
        dic.Add("pid", code);
        dic.Add("f", com.bribevex.Common.ConfigManager.AppInfoConfig.GetAppFValue());
        dic.Add("timestamp", (time).ToString());
        dic.Add("gameid", com.bribevex.ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegGameId.ToString());
        dic.Add("uid", uid);
        // An empty value still produces "channel_code=" in the query.
        dic.Add("channel_code", "");
        param = paramBuilder(dic);
        LogManager.LogWarning("sdkloginVerify,param", param);
        try
        {
            string jsonData;
            // param already begins with "?", so it is appended directly to the base URL.
            string url = _loginVerifyURL + param;
            LogManager.LogWarning("php sdk","loginVerify:"+ url);
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "GET";
            req.ContentType = "text/html;charset=UTF-8";
            Stream respStream = ((HttpWebResponse)req.GetResponse()).GetResponseStream();// 返回值
            StreamReader streamReader = new StreamReader(respStream, Encoding.GetEncoding("utf-8"));
            jsonData = streamReader.ReadToEnd();
            streamReader.Close();
            respStream.Close();
            LogManager.LogWarning("sdkloginVerify,jsonData", jsonData);
            // The reply "ok:x:c:u:t" gives channelUserId c, userId u and token t. The second field
            // is not read.
            string[] strs = jsonData.Split(new char[] { ':' });
            if (strs[0].Equals("ok"))
            {
                // The message has result true, action "login" and platform "quick", so it takes
                // the same success path as a native login message.
                var jsonLogin = "{\"result\":true,\"action\":\"login\", \"channelUserId\":\"" +  strs[2] + "\", \"userId\":\"" + strs[3] + "\", \"token\":\"" + strs[4] + "\", \"platform\":\"quick\"}";
                OnSDKCallBack(jsonLogin);
            }
        }
        catch (Exception e)
        {
            LogManager.LogError("login error", e);
        }
    }

    /// <summary>
    /// For example, {a:1, b:2} gives "?a=1&amp;b=2". An empty dictionary gives "?" and then the
    /// trimming step reduces it to "".
    /// </summary>
    private string paramBuilder(Dictionary<string, string> dic)
    {
        string param = "?";
        foreach (string keys in dic.Keys)
        {
            string value = dic[keys];
            param = param + keys + "=" + value + "&";
        }
        // Removes the trailing "&", or the lone "?" when there were no pairs.
        param = param.Substring(0, param.Length - 1);
        LogManager.Log("param ", param);
        return param;
    }

    public static void OnLogout()
    {
    }

    public static void OnIAP(
        string orderID,
        string productName,
        string zoneId,
        string roleId,
        string productPrice,
        string CallBackInfo,
        string productId = "0",
        string roleName = "0",
        string roleLevel = "0",
        string coinBalance = "0",
        string userVipLevel = "0",
        string userGang = "0",
        string zoneName = "",
        string count = "",
        string roleCreateTime = "0"
        )
    {
    }

    public static void UpdateRole(
        string roleId = "0",
        string roleName = "0",
        string roleLevel = "0",
        string zoneId = "0",
        string zoneName = "0",
        string userGang = "",
        string userBalances = "0",
        string userVipLevel = "0",
        string roleCreateTime = "0",
        string userGangId = "",
        string rolePower = "")
    {

    }
    public static void OnCreatRole(
        string roleId = "0",
        string roleName = "0",
        string roleLevel = "0",
        string zoneId = "0",
        string zoneName = "0",
        string userGang = "",
        string userBalances = "0",
        string userVipLevel = "0",
        string roleCreateTime = "0",
        string userGangId = "",
        string rolePower = "")
    {

    }

    /// <summary>
    /// 进入游戏时调用
    /// </summary>
    public static void OnEnterGame(
        string roleId = "0",
        string roleName = "0",
        string roleLevel = "0",
        string zoneId = "0",
        string zoneName = "0",
        string userGang = "",
        string userBalances = "0",
        string userVipLevel = "0",
        string roleCreateTime = "0",
        string userGangId = "",
        string rolePower = "")
    {

    }

    /// <summary>
    /// Looks up the ExitTishi row by the enum's integer value. Confirming quits the application,
    /// and cancel has no action.
    /// </summary>
    public void onExit()
    {
        MessageBoxDictType msgDictType = MessageBoxDictType.ExitTishi;
        TableTemplateMessageBox data = com.bribevex.ManagerMediator.DataManager.GetTableData<TableTemplateMessageBox>((int)msgDictType);
        Singleton<UISignalManager>.Instance.OpenMessageBoxSignal.Dispatch(new com.bribevex.Context.UI.OpenMessageBoxCommand.CommandParam(msgDictType, new Action(() => {
            Application.Quit();
        }),null, data.Title, data.Content1, data.WarningContent, data.ConfirmText, data.CancelText));
     }
    public void onPauseGame()
    {
        // This only stops scaled time. Time.realtimeSinceStartup keeps running, so
        // CountDownTimeManager timers still count down while the game is paused.
        Time.timeScale = 0;
    }
    public void onResumeGame()
    {
        Time.timeScale = 1;
    }
}
