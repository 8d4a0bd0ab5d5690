using UnityEngine;
using com.bribevex.nativecode.android;
using com.bribevex.nativecode.ios;

namespace com.bribevex.nativecode
{
    /// <summary>
    /// 原生代码接口类
    /// </summary>
    public class NativeCodeGlobalInterface
    {
        /// <summary>
        /// 获取唯一标志符
        /// </summary>
        /// <returns></returns>
        public static string GetUniqueId()
        {
			// Comes from Unity, so it has a value on every platform without the Java bridge.
			return SystemInfo.deviceUniqueIdentifier;
        }

        /// <summary>
        /// 获取设备名
        /// </summary>
        /// <returns></returns>
        public static string GetDeviceName()
        {
			// All Android bridge calls return null in the editor and when the Java call fails.
			return NativeCodeGlobalInterfaceAndroid.GetDeviceName();
        }

        //是否为刘海 true为是 false为否
        public static bool IsNotchInScreen()
        {
            // In the editor this is always false.
            return NotchInScreenManager.IsNotchInScreen();
        }

        /// <summary>
        /// 获取Mac地址
        /// </summary>
        /// <returns></returns>
        public static string GetMacAddress()
        {
			return NativeCodeGlobalInterfaceAndroid.GetMacAddress();
        }

        /// <summary>
        /// 获取总内存
        /// </summary>
        /// <returns></returns>
        public static string GetTotalMemory()
        {
			return NativeCodeGlobalInterfaceAndroid.GetTotalMemory();
        }

        /// <summary>
        /// 获取可用内存
        /// </summary>
        /// <returns></returns>
        public static string GetAvailMemory()
        {
			return NativeCodeGlobalInterfaceAndroid.GetAvailMemory();
        }

        /// <summary>
        /// 获取渠道ID
        /// </summary>
        /// <returns></returns>
        public static string GetChannelId()
        {
            return NativeCodeGlobalInterfaceAndroid.GetChannelId();
        }

        /// <summary>
        /// 判断Assets中资源是否存在
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool IsAssetExists(string path)
        {
            // False in the editor and when the Java call fails.
            return NativeCodeGlobalInterfaceAndroid.IsAssetExists(path);
        }

        /// <summary>
        /// 获取Assets中的字符串数据
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string GetAssetString(string path)
        {
			return NativeCodeGlobalInterfaceAndroid.GetAssetString(path);
        }

        /// <summary>
        /// 获取Assets中的二进制数据
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static byte[] GetAssetBytes(string path)
        {
            // Null in the editor or on failure, so callers must check the result.
            return NativeCodeGlobalInterfaceAndroid.GetAssetBytes(path);
        }

        /// <summary>
        /// 分享到微信屏幕
        /// </summary>
        /// <param name="msg"></param>
        public static void ShareToWechatTimeLine(string msg)
        {
            // Forwarded as the imagePath argument of the Android call.
            NativeCodeGlobalInterfaceAndroid.ShareToWechatTimeLine(msg);
        }

        /// <summary>
        /// 退出
        /// </summary>
        public static void Exit()
        {
            // Does nothing in the editor; Java errors are logged, not thrown.
            NativeCodeGlobalInterfaceAndroid.Exit();
        }

        /// <summary>
        /// 重新激活应用
        /// </summary>
        public static void RestartApp()
        {
            NativeCodeGlobalInterfaceAndroid.RestartApp();
        }

        /// <summary>
        /// 是否开启调试模式
        /// </summary>
        /// <returns></returns>
        public static bool IsDebug()
        {
            // False in the editor and on failure.
            return NativeCodeGlobalInterfaceAndroid.IsDebug();
        }

		/// <summary>
		/// 获取版本号
		/// </summary>
		/// <returns></returns>
		public static string GetVersion()
		{
			// Holds the Android version code as a string.
			return NativeCodeGlobalInterfaceAndroid.GetVersion();
		}

		/// <summary>
		/// 获取安装包名
		/// </summary>
		/// <returns></returns>
		public static string GetPackageName()
		{
			// Comes from Unity rather than the bridge, so it also has a value in the editor.
			return Application.identifier;
		}

        /// <summary>
        /// 应用内更新
        /// </summary>
        public static void ToUpdate()
        {
            NativeCodeGlobalInterfaceAndroid.ToUpdate();
        }

        /// <summary>
        /// 跳转浏览器更新
        /// </summary>
        public static void UpdateByBrowser(string url)
        {
            // The url is passed to Java unchanged.
            NativeCodeGlobalInterfaceAndroid.UpdateByBrowser(url);
        }
    }
}
