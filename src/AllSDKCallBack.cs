using System;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.UIDefine;
using static com.bribevex.Context.UI.OpenUICommand;
using com.bribevex.ChannelSDK;
using com.bribevex.SDK.RedPacket;

#if UNITY_EDITOR
using UnityEditor;
#endif
using IFix;

public class AllSDKCallBack : MonoBehaviour
{
	void Awake()
	{
    }

    public void OnSDKCallBack(string result)
    {
		LogManager.LogError("OnSDKCallBack", result);
		var d = JsonUtility.FromJson<SDKData>(result);
		Singleton<LoginModel>.Instance.SDKData = d;
		if (d.result)
		{
			switch (d.action)
			{
				case "initsdk":
                    LogManager.LogError("SDK return " + "success" + " ： ", d.action);
                    this.DoInit(d.platform);
					break;
				case "appVersion":
					LogManager.LogError("OnSDKCallBack " + "success" + " ： appVersion=" + d.version + ", ip=" + d.ip);
					break;

				case "tuiaReward":
					LogManager.LogError("TuiA return " + "success" + " ： tuiaReward : gold = ", d.gold);
					DoAddGold(d.gold);
					break;
				case "TuoKeCallback":
					LogManager.LogError("TuoKe return " + "success" + " ： key = " + d.key + ", value = " + d.value);
					TuoKeADManager.callbackHandler(d.key, d.value);
					break;
				case "login":
					LogManager.LogError("login return " + "success" + " ： ", d.action);
					DoLogin(d);
					break;
				case "logout":
					LogManager.LogError("logout return " + "success" + " ： ", d.action);
					this.DoLogout();
					break;
				case "IAPNotification":
					LogManager.LogError("charge return " + "success" + " ： ", d.action);
					this.DoCharge(d.productName, d.orderId);
					break;
				case "YYBPayNotification":
					this.DoYYBCharge(d.cpInfo, d.openid, d.paykey, d.pfkey, d.pf, d.billno, d.type, d.appid);
					break;
				case "keyboard":
					LogManager.LogError("keyboard return " + "success" + " ： ", d.text);
					AllSDKManager.SetInputField(d.text);
					break;
				case "rotate":
					DoRotate(d);
					break;
				default:
					LogManager.LogError("Android return error" + " : have not deal with the action : ", d.action);
					break;
			}
		}
		else
		{
			switch (d.action)
			{
				case "IAPNotification":
					LogManager.LogError("charge return " + "fail" + " ： ", d.action +" : ", result);
					break;
				default:
					LogManager.LogError("Android return failed : " + d.action + " : ", result);
					break;
			}
		}
    }

    private void DoInit(string platform)
    {
		if (!String.IsNullOrEmpty(platform))
        {
			AllSDKManager.PlatformId = GetPlatformId(platform);
			Singleton<LoginSignalManager>.Instance.ViewSignalManager.LoginYYBSignal.Dispatch();
        }
    }

    private static void DoAddGold(int gold)
    {
		if (gold > 0)
		{
			var goldF = (float)gold;
			AllSDKManager.RewardHudongReport("reward", gold.ToString());
			Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam()
			{
				UIName = Name.GetSomethingSuccess,
				ShowParams = new object[2]
				{
					1,goldF
				}
			});
		}
    }

	public static void DoReport()
    {
		com.bribevex.ContextEntranceUtils.StaticStartCoroutine(ChannelSDKInterfaceGlobal.FeiDouStartClientReport());
		com.bribevex.ContextEntranceUtils.StaticStartCoroutine(ChannelSDKInterfaceGlobal.RegisterFeiDouBeforeLogin(RedPacketManager.Instance.playerId.ToString(), (username, password) => {
			com.bribevex.ContextEntranceUtils.StaticStartCoroutine(ChannelSDKInterfaceGlobal.FeiDouLoginReport(username, password));
        }, () => { LogManager.LogWarning("register fail"); }));
    }

    public static void DoLogin(SDKData d)
    {
		Singleton<LoginModel>.Instance.AccountId = d.userId;
		Singleton<LoginModel>.Instance.Password = string.Empty;
		AllSDKManager.PlatformId = GetPlatformId(d.platform);
		AllSDKManager.haveLogin = true;
		Singleton<LoginSignalManager>.Instance.CommandSignalManager.LoginEnterSignal.Dispatch(false);
	}

	static private void DoRotate(SDKData d)
	{
		if (d.rotate == "1")
		{
            Screen.orientation = ScreenOrientation.Portrait;
		}
		else
		{
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
	}

	static Platform GetPlatformId(string platform)
    {
        switch(platform)
        {
			case "yyb":
				return Platform.YYB;
			case "uc":
				return Platform.UC;
			case "huawei":
				return Platform.HuaWei;
			case "oppo":
				return Platform.OPPO;
			case "mi":
				return Platform.MI;
			case "meizu":
				return Platform.MeiZu;
			case "vivo":
				return Platform.VIVO;
			case "xiehong":
				return Platform.XIEHONG;
			case "youcheng":
				return Platform.YOUCHENG;
			case "xuanzang":
				return Platform.XUANZANG;
			case "luobo":
				return Platform.LUOBOWAN;
			case "quick":
				return Platform.QUICK;
			default:
				return Platform.NONE;
        }
	}

    private void DoLogout()
    {
		LogManager.LogWarning("DoLogout");
		Singleton<LoginSignalManager>.Instance.CommandSignalManager.ReloginSignal.Dispatch();
		if(AllSDKManager.PlatformId == Platform.YYB)
        {
			Singleton<UIModel>.Instance.IsShowWaitServerResponse = false;
        }
    }
    private void DoCharge(string productName, string orderId)
    {
    }
    private void DoYYBCharge(string cpInfo, string openID, string paykey, string pFkey, string pf, string billno, string type, string appID)
    {
    }
}
