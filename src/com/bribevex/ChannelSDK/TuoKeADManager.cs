/*
 * Forwards a TuoKe ad callback to AllSDKManager.TDDataReport under event "TuoKe_AD". A null or
 * empty key is logged and dropped, and a null value is sent as an empty string.
 */
using com.bribevex.Common;

namespace com.bribevex.ChannelSDK
{
    /// <summary>
    /// 拓客广告: 由AllSDKManager.showTuoKeAD打开, SDK回调"TuoKeCallback"时把广告事件汇报给统计
    /// </summary>
    public static class TuoKeADManager
    {
        public static void callbackHandler(string key, string value)
        {
            if (string.IsNullOrEmpty(key))
            {
                LogManager.LogWarning("TuoKe callback without key, value = ", value);
                return;
            }
            AllSDKManager.TDDataReport("TuoKe_AD", "拓客广告", key, value ?? string.Empty);
        }
    }
}
