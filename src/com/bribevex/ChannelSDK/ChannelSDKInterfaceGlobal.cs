/*
 * Chooses a channel SDK's define symbol and sends form-encoded POST reports to the platform's PHP
 * endpoints, one Unity coroutine per report. Each coroutine fills a WWWForm with a timestamp,
 * device details from PlatformDevice, and an IP and version from LoginModel. It posts the form
 * under FeiDouServerBaseURL, waits a frame, then splits the reply on ':'. A reply is accepted only
 * when its first field is "OK" in any case and it has enough fields. FeiDouGetData writes the
 * returned address into LoginModel.ip, which the other three reports read before falling back to
 * the device IP. Only RegisterFeiDouBeforeLogin reports its outcome to the caller, through
 * callbacks; the others only log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using com.bribevex.Common;
using com.bribevex.Context.Game.Login;
using com.bribevex.nativecode;
using com.bribevex.SDK;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using UnityEngine.Networking;
using Object = System.Object;

namespace com.bribevex.ChannelSDK
{
    /// <summary>
    /// 渠道SDK接口的全局部分
    /// </summary>
    public static class ChannelSDKInterfaceGlobal
    {
        public const int DefaultChannelId = 1;
        public static readonly string DefaultChannelName = "Default";

        /// <summary>
        /// Maps a channel name to its SDK settings. It holds the single "AndroidDefault" entry, and
        /// only GetChannelSDKDefineSymbol reads it.
        /// </summary>
        private static readonly Dictionary<string, ChannelSDK> ChannelSDKDict = new Dictionary<string, ChannelSDK>
                {
                    {"AndroidDefault", new ChannelSDK("CHANNEL_SDK_DEFAULT") }
                };

        /// <summary>
        /// Wraps the scripting define symbol that turns on one channel SDK's code.
        /// </summary>
        public struct ChannelSDK
        {
            public string DefineSymbol;

            public ChannelSDK(string defineSymbol)
            {
                DefineSymbol = defineSymbol;
            }
        }

        /// <summary>
        /// Resolves in three steps: the exact name, else the first entry via ContainerUtils.First,
        /// else an empty string with a warning. With the current table, "AndroidDefault" or an
        /// unknown name such as "Other" both give "CHANNEL_SDK_DEFAULT".
        /// </summary>
        public static string GetChannelSDKDefineSymbol(string channelName)
        {
            if (ChannelSDKDict.ContainsKey(channelName))
            {
                return ChannelSDKDict[channelName].DefineSymbol;
            }
            else if (ChannelSDKDict.Count > 0)
            {
                return ContainerUtils.First(ChannelSDKDict).Value.DefineSymbol;
            }
            LogManager.LogWarning("GetChannelSDKDefineSymbol : ChannelSDKDict is empty!!");
            return string.Empty;
        }

        /// <summary>
        /// Passes the exit request straight to the native layer.
        /// </summary>
        public static void Exit()
        {
            NativeCodeGlobalInterface.Exit();
        }
        
        /// <summary>
        /// 飞豆渠道前台汇报连连看新增字段
        /// 授权信息:授权信息是用户的ID,它代替了登陆过程.成功获取到授权信息后可以直接到进行支付.
        /// 当前时间戳:配合账户一起注册，防止玩家修改时间导致注册失效
        /// </summary>
        /// <param name="account">授权信息</param>
        /// <returns></returns>
        public static IEnumerator RegisterFeiDouBeforeLogin(string account, Action<string, string> succeedAction,Action failAction)
        {
            WWWForm form = new WWWForm();   //定义一个form表单，用来存放数据，稍后以post形式发送   
            // Only SystemTimeManager supplies the timestamp, and it is sent as a decimal string.
            form.AddField("timestamp", SystemTimeManager.GetTimeStampBeforeGetServerTime().ToString());
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            // The "f" field is added only when the package name is non-empty and AppInfoConfig
            // knows the trimmed bundle id; otherwise the form goes out without it.
            if ( packageName != null && packageName != "" )
            {
                AppInfoConfig.AppInfo app = ConfigManager.AppInfoConfig.GetAppByBundleID(packageName.Trim());
                if ( app != null )
                {
                    form.AddField("f", app.FValue);
                }
            }
            form.AddField("thirdaccount", account);
            
            // Holds the same constant text on every call, whatever the account.
            form.AddField("backinfo", "TouTiaoSDK");
            
            // Prefers the address that FeiDouGetData stored from the server reply, and uses the
            // device's local IPv4 only while that is null or empty.
            string ip = Singleton<LoginModel>.Instance.ip;
            if (string.IsNullOrEmpty(ip))
            {
                ip = UnitySingletonPersistent<PlatformDevice>.Instance.GetIp(PlatformDevice.ADDRESSFAM.IPv4);
            }
            // Uses the SDK version as-is; only the fallback Android app version is lowercased.
            string appVersion = Singleton<LoginModel>.Instance.SDKData.version;
            if (string.IsNullOrEmpty(appVersion))
            {
                appVersion = Common.Version.GetAndroidAppVersion();
                appVersion = appVersion.ToLower();
            }
            form.AddField("ip", ip);
            form.AddField("appversion", appVersion);
            form.AddField("gameid", ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegGameId);

            // "device" is optional, but the next three fields call ToLower unconditionally, so
            // DeviceModel, OperatingSystem and Udid must be non-null or a NullReferenceException
            // ends the coroutine before anything is sent.
            if (!string.IsNullOrEmpty(UnitySingletonPersistent<PlatformDevice>.Instance.Platform))
            {
                form.AddField("device", UnitySingletonPersistent<PlatformDevice>.Instance.Platform.ToLower());
            }
            form.AddField("devicetype", UnitySingletonPersistent<PlatformDevice>.Instance.DeviceModel.ToLower());
            form.AddField("deviceversion", UnitySingletonPersistent<PlatformDevice>.Instance.OperatingSystem.ToLower());
            form.AddField("deviceudid", UnitySingletonPersistent<PlatformDevice>.Instance.Udid.ToLower());

            // Forms the endpoint by joining the configured base URL and the script name with
            // PathUtils.CombinePath.
            UnityWebRequest request = UnityWebRequest.Post(PathUtils.CombinePath(ManagerMediator.ConfigManager.ChannelConfig.FeiDouServerBaseURL, "client.thirdreg.php"), form);
            // Suspends the coroutine until the request completes. isNetworkError reports only
            // transport failures, not HTTP error statuses, so a body returned with an error status
            // goes on to the parsing below.
            yield return request.Send();
            if (request.isNetworkError)
            {
                LogManager.LogWarning("飞豆平台登陆失败",request.error);
                failAction();
                yield break;
            }
            else
            {
                // Waits one frame before reading the body, and every branch inside ends in yield
                // break, so the body is read and judged exactly once.
                while (true)
                {
                    yield return null;
                    string s = request.downloadHandler.text;
                    // An empty body counts as failure and calls failAction.
                    if ("".Equals(s))
                    {
                        LogManager.LogWarning("飞豆平台注册失败，返回结果为空！", request.error);
                        failAction();
                        yield break;
                    }
                    if (!"".Equals(s))
                    {
                        LogManager.LogWarning("register report", s);
                        // A reply such as "OK:a:b:c" splits into ["OK","a","b","c"], and the third
                        // and fourth fields, "b" and "c", become the two succeedAction arguments.
                        string[] results = s.Split(new []{ ':' });
                        if ( results.Length == 0 )
                        {
                            LogManager.LogWarning("飞豆平台注册失败，返回结果长度为0！");
                            failAction();
                            yield break;
                        }
                        // Because the first field is uppercased before the comparison, "ok" and
                        // "Ok" are accepted too.
                        if ( !"OK".Equals(results[0].ToUpper()) )
                        {
                            LogManager.LogWarning("飞豆平台注册失败，返回值不OK！");
                            failAction();
                            yield break;
                        }
                        // An "OK" reply with fewer than four fields, such as "OK:a:b", still
                        // fails, because succeedAction needs indexes 2 and 3.
                        if ( results.Length < 4 )
                        {
                            LogManager.LogWarning("飞豆平台注册失败，返回值虽然OK，但是解析出来的东西和它的文档不符！");
                            failAction();
                            yield break;
                        }
                        //非法登陆不会进入此回调。登陆成功则进入此。
                        succeedAction(results[2], results[3]);
                        yield break;
                    }
                }
            }
        }

        /// <summary>
        /// 飞豆平台启动汇报
        /// </summary>
        public static IEnumerator FeiDouStartClientReport()
        {
            // Builds the same device, version, IP and "f" fields as registration, without the
            // account and backinfo; its failures only log and nothing is returned to the caller.
            WWWForm form = new WWWForm();
            form.AddField("timestamp", SystemTimeManager.GetTimeStampBeforeGetServerTime().ToString());
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            if ( packageName != null && packageName != "" )
            {
                AppInfoConfig.AppInfo app = ConfigManager.AppInfoConfig.GetAppByBundleID(packageName.Trim());
                if ( app != null )
                {
                    form.AddField("f", app.FValue);
                }
            }

            // The game id comes from the same FeiDouThirdRegGameId setting that registration uses.
            int gameId = ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegGameId;
            form.AddField("gameid", gameId);
            if (!string.IsNullOrEmpty(UnitySingletonPersistent<PlatformDevice>.Instance.Platform))
            {
                form.AddField("device", UnitySingletonPersistent<PlatformDevice>.Instance.Platform.ToLower());
            }

            form.AddField("devicetype", UnitySingletonPersistent<PlatformDevice>.Instance.DeviceModel.ToLower());
            form.AddField("deviceversion", UnitySingletonPersistent<PlatformDevice>.Instance.OperatingSystem.ToLower());
            form.AddField("deviceudid", UnitySingletonPersistent<PlatformDevice>.Instance.Udid.ToLower());
            string ip = Singleton<LoginModel>.Instance.ip;
            if (string.IsNullOrEmpty(ip))
            {
                ip = UnitySingletonPersistent<PlatformDevice>.Instance.GetIp(PlatformDevice.ADDRESSFAM.IPv4);
            }
            string appVersion = Singleton<LoginModel>.Instance.SDKData.version;
            if (string.IsNullOrEmpty(appVersion))
            {
                appVersion = Common.Version.GetAndroidAppVersion();
                appVersion = appVersion.ToLower();
            }

            form.AddField("ip", ip);
            form.AddField("appversion", appVersion);

            // Reads the timestamp again for the log instead of reusing the form value, so the
            // logged and sent timestamps can differ if the clock moves between the two calls.
            LogManager.LogWarning("FeiDouStartClientReport.form:",
                "(", SystemTimeManager.GetTimeStampBeforeGetServerTime().ToString(), ")",
                "(", ip, ")",        
                "(", ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegGameId, ")",
                "(", UnitySingletonPersistent<PlatformDevice>.Instance.DeviceModel.ToLower(), ")",
                "(", UnitySingletonPersistent<PlatformDevice>.Instance.OperatingSystem.ToLower(), ")",
                "(", UnitySingletonPersistent<PlatformDevice>.Instance.Udid.ToLower(), ")",
                "(", appVersion, ")");

            // Posts to the start-report script; request handling follows the registration pattern.
            UnityWebRequest request = UnityWebRequest.Post(PathUtils.CombinePath(ManagerMediator.ConfigManager.ChannelConfig.FeiDouServerBaseURL, "client.starts.php"), form);
            yield return request.Send();
            if (request.isNetworkError)
            {
                LogManager.LogWarning("飞豆平台启动汇报失败",request.error);
                yield break;
            }
            else
            {
                while (true)
                {
                    yield return null;
                    string s = request.downloadHandler.text;
                    if ("".Equals(s))
                    {
                        LogManager.LogWarning("飞豆平台启动汇报失败，返回结果为空！", request.error);
                        yield break;
                    }
                    if (!"".Equals(s))
                    {
                        LogManager.LogWarning("start report",s);
                        string[] results = s.Split(new[] {':'});
                        if (results.Length == 0)
                        {
                            LogManager.LogWarning("飞豆平台启动汇报失败，返回结果长度为0！");
                            yield break;
                        }
                        if (!"OK".Equals(results[0].ToUpper()))
                        {
                            LogManager.LogWarning("飞豆平台启动汇报失败，返回值不OK！");
                            yield break;
                        }
                        // Needs at least two fields: "OK:x" passes and a bare "OK" fails. No field
                        // of the reply is used beyond this check.
                        if (results.Length < 2)
                        {
                            LogManager.LogWarning("飞豆平台启动汇报失败，返回值虽然OK，但是解析出来的东西和它的文档不符！");
                            yield break;
                        }
                        LogManager.LogWarning("启动汇报");
                        yield break;
                    }
                }
            }
        }

        /// <summary>
        /// 飞豆平台登录汇报
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        public static IEnumerator FeiDouLoginReport(String username,String password)
        {
            WWWForm form = new WWWForm();   //定义一个form表单，用来存放数据，稍后以post形式发送
            // The timestamp is kept in a variable because the same text must go into both the form
            // and the signature.
            string ts = SystemTimeManager.GetTimeStampBeforeGetServerTime().ToString();
            //必须存在的参数
            form.AddField("timestamp",ts);
            //游戏id
            int gameId = ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegGameId;
            form.AddField("gameid", gameId);
            LogManager.LogWarning("Login:gameId=" + gameId);
            //服务器id
            int serverid = ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegServerId;
            // The server id is also read from ChannelConfig and goes into the signature as decimal
            // text.
            form.AddField("serverid", serverid);
            //用户名
            form.AddField("username", username);
            //密码
            form.AddField("password", password);
            //登录
            form.AddField("logintype",1);
            //登录设备类型
            if (!string.IsNullOrEmpty(UnitySingletonPersistent<PlatformDevice>.Instance.Platform))
            {
                // The platform value is logged only when it is present and sent.
                form.AddField("device",UnitySingletonPersistent<PlatformDevice>.Instance.Platform.ToLower());
                LogManager.LogWarning("Login:device=" + UnitySingletonPersistent<PlatformDevice>.Instance.Platform.ToLower());
            }
            //设备型号
            form.AddField("devicetype",UnitySingletonPersistent<PlatformDevice>.Instance.DeviceModel.ToLower());
            //系统型号
            form.AddField("deviceversion",UnitySingletonPersistent<PlatformDevice>.Instance.OperatingSystem.ToLower());
            // 设备唯一值
            form.AddField("deviceudid",UnitySingletonPersistent<PlatformDevice>.Instance.Udid.ToLower());
            
            //选择性携带参数
            //客户端ip
            string ip = Singleton<LoginModel>.Instance.ip;
            // This ip is the same variable that goes into the signature below, so whichever
            // address is chosen here is the one the signature covers.
            if (string.IsNullOrEmpty(ip))
            {
                ip = UnitySingletonPersistent<PlatformDevice>.Instance.GetIp(PlatformDevice.ADDRESSFAM.IPv4);
            }
            //游戏版本号
            string appVersion = Singleton<LoginModel>.Instance.SDKData.version;
            if (string.IsNullOrEmpty(appVersion))
            {
                appVersion = Common.Version.GetAndroidAppVersion();
                appVersion = appVersion.ToLower();
            }
            // ip and appversion are added after the device fields; field order in the form does
            // not affect the signature, which is built separately.
            form.AddField("ip", ip);
            LogManager.LogWarning("Login:ip=" + ip);
            form.AddField("appversion", appVersion);
            LogManager.LogWarning("Login:version=" + appVersion);

            //注册登录key
            string key = ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegKey;

            //md5（timestamp+username+ip+gameid+serverid+password+logintype+注册登陆key),
            
            string signStr = StringUtils.GetMD5(ts+username+ip+gameId+serverid+password+1+key);
            form.AddField("sign", signStr);
            
            // 平台登录
            
            UnityWebRequest request = UnityWebRequest.Post(PathUtils.CombinePath(ManagerMediator.ConfigManager.ChannelConfig.FeiDouServerBaseURL, "local.login.php"), form);
            // Posts to the login script and waits for completion as the other reports do.
            yield return request.Send();
            if (request.isNetworkError)
            {
                LogManager.LogWarning("飞豆平台登录汇报失败",request.error);
                yield break;
            }
            else
            {
                while (true)
                {
                    yield return null;
			        string s = request.downloadHandler.text;
			        if ("".Equals(s))
			        {
			            LogManager.LogWarning("飞豆平台登录汇报失败，返回结果为空！", request.error);
			            yield break;
			        }
			        if ( !"".Equals(s) )
			        {
                        LogManager.LogWarning("login report", s);
				        string[] results = s.Split(new []{ ':' });
				        if ( results.Length == 0 )
				        {
					        LogManager.LogWarning("飞豆平台登录汇报失败，返回结果长度为0！");
					        yield break;
				        }
				        if ( !"OK".Equals(results[0].ToUpper()) )
				        {
					        LogManager.LogWarning("飞豆平台登录汇报失败，返回值不OK！");
					        yield break;
				        }
				        // An accepted login reply must have at least six fields; none of them is
				        // read afterwards.
				        if ( results.Length < 6 )
				        {
					        LogManager.LogWarning("飞豆平台登录汇报失败，返回值虽然OK，但是解析出来的东西和它的文档不符！");
					        yield break;
				        }
				        //登录绑定成功登录失败都没有回调，不用解析。
				        yield break;
			        }
                }
            }
        }
        
        
        
          /// <summary>
        /// 获取数据配置
        /// </summary>
        public static IEnumerator FeiDouGetData()
        {
            WWWForm form = new WWWForm();   //定义一个form表单，用来存放数据，稍后以post形式发送
            string ts = SystemTimeManager.GetTimeStampBeforeGetServerTime().ToString();
            //必须存在的参数
            form.AddField("timestamp",ts);
            //游戏id
            int gameId = ManagerMediator.ConfigManager.ChannelConfig.FeiDouThirdRegGameId;
            // Sends the same game id setting as the other reports, but with no device fields.
            form.AddField("gameid", gameId);
            //客户端ip
            form.AddField("ip", "127.0.0.1");
            //目前服务支持：apple（apple store），ip（ip地址）
            form.AddField("type", "ip");
            // Reads the package name to look up the optional "f" field, as the other reports do,
            // and logs both the name and the lookup result.
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            LogManager.LogWarning("get data packageName:", packageName); 
            if ( packageName != null && packageName != "" )
            {
                AppInfoConfig.AppInfo app = ConfigManager.AppInfoConfig.GetAppByBundleID(packageName.Trim());
                LogManager.LogWarning("get data packageName:", app); 
                if ( app != null )
                {
                    LogManager.LogWarning("get data f:", app.FValue); 
                    form.AddField("f", app.FValue);
                    // The timestamp is logged only when an app matched and "f" was added.
                    LogManager.LogWarning("Login:timestamp=" + ts);
                }
            }
            
            //平台获取数据
            UnityWebRequest request = UnityWebRequest.Post(PathUtils.CombinePath(ManagerMediator.ConfigManager.ChannelConfig.FeiDouServerBaseURL, "client.getdata.php"), form);
            // Waits for the data request; failures only log and leave LoginModel.ip unchanged.
            yield return request.Send();

            if (request.isNetworkError)
            {
                LogManager.LogWarning("飞豆平台获取数据失败",request.error);
                yield break;
            }
            else
            {
                while (true)
                {
                    yield return null;
			        string s = request.downloadHandler.text;
			        if ("".Equals(s))
			        {
			            LogManager.LogWarning("飞豆平台获取数据失败，返回结果为空！", request.error);
			            yield break;
			        }
			        if ( !"".Equals(s) )
			        {
                        LogManager.LogWarning("getdata ", s);
				        string[] results = s.Split(new []{ ':' });
				        if ( results.Length == 0 )
				        {
					        LogManager.LogWarning("飞豆平台获取数据失败，返回结果长度为0！");
					        yield break;
				        }
				        if ( !"OK".Equals(results[0].ToUpper()) )
				        {
					        LogManager.LogWarning("飞豆平台获取数据失败，返回值不OK！");
					        yield break;
				        }
				        // The reply must carry a second field, because that field is the value
				        // stored below.
				        if ( results.Length < 2 )
				        {
					        LogManager.LogWarning("飞豆平台获取数据失败，返回值虽然OK，但是解析出来的东西和它的文档不符！");
					        yield break;
				        }
                        Singleton<LoginModel>.Instance.ip = results[1];//获取客户端 ip
                        yield break;
                    }
                }
            }
        }
    }
}
