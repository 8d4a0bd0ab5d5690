/*
 * Static wrappers, each calling one static method of the Java class named below with its arguments
 * unchanged and returning the result. The agent's rules apply to every result: null, false or 0
 * comes back in the editor or after a failed call.
 */
using com.bribevex.Common;
using com.bribevex.Context;

namespace com.bribevex.nativecode.android
{
    /// <summary>
    /// native代码调用Android端NativeCodeGlobalInterface类中静态方法的类
    /// </summary>

    public class NativeCodeGlobalInterfaceAndroid : JavaClassStaticAgent<NativeCodeGlobalInterfaceAndroid>
    {
        protected override string JavaClassName
        {
            get { return "com.dallezo.unitynativecode.Unity3D.NativeCodeGlobalInterface"; }
        }

        /// <summary>
        /// Calls the Java method getModel.
        /// </summary>
        public static string GetDeviceName()
        {
            return Singleton.CallStatic<string>("getModel");
        }

        public static string GetMacAddress()
        {
            return Singleton.CallStatic<string>("getMacAddress");
        }

        public static string GetTotalMemory()
        {
            return Singleton.CallStatic<string>("getTotalMemory");
        }

        public static string GetAvailMemory()
        {
            return Singleton.CallStatic<string>("getAvailMemory");
        }

        public static uint GetWifiIP()
        {
            // The Java int is cast to uint keeping its bits, so -1 becomes 4294967295; the editor
            // gives 0. GetWifiNetMask below works the same way.
            return (uint) Singleton.CallStatic<int>("getWifiIP");
        }

        public static uint GetWifiNetMask()
        {
            return (uint) Singleton.CallStatic<int>("getWifiNetMask");
        }

        public static void ShowTips(string message)
        {
            Singleton.CallStatic("showTips", message);
        }

        public static string GetChannelId()
        {
            return Singleton.CallStatic<string>("getChannelId");
        }

        public static bool IsAssetExists(string path)
        {
            return Singleton.CallStatic<bool>("isAssetExists", path);
        }

        public static string GetAssetString(string path)
        {
            return Singleton.CallStatic<string>("getAssetString", path);
        }

        public static byte[] GetAssetBytes(string path)
        {
            // The bridge converts the Java array to byte[]; null in the editor or on failure.
            return Singleton.CallStatic<byte[]>("getAssetBytes", path);
        }

        public static void ShareToWechatTimeLine(string imagePath)
        {
            // NativeCodeGlobalInterface passes its msg argument here, and it goes through
            // unchanged.
            Singleton.CallStatic("shareToWechatTimeLine", imagePath);
        }

        public static void Exit()
        {
            Singleton.CallStatic("exit");
        }

        public static void RestartApp()
        {
            Singleton.CallStatic("restartApp");
        }

        public static bool IsDebug()
        {
            return Singleton.CallStatic<bool>("isDebug");
        }

        public static string GetVersion()
        {
            // Returns the string that getVersionCode gives; null in the editor.
            return Singleton.CallStatic<string>("getVersionCode");
        }

        public static string GetPackageName()
        {
            return Singleton.CallStatic<string>("getPackageName");
        }

        public static void ToUpdate()
        {
            Singleton.CallStatic("toUpdate");
        }

        public static void UpdateByBrowser(string url)
        {
            Singleton.CallStatic("updateByBrowser", url);
        }
    }
}
