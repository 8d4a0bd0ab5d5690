// Stand-in for the ad SDK (video, banner, interstitial and native ads); the real SDK is not rebuilt.
// No ad is ever ready here: a video shown reports failure through the caller's callback.
// Only a test's own call to GrantVideoForTest makes the next video succeed.
using System;
using com.bribevex.Common;

namespace com.bribevex.ChannelSDK
{
    /// <summary>
    /// Every ready check for banner, interstitial and native ads returns false; only the video path
    /// has state.
    /// </summary>
    public static class IdiomSDKManager
    {
        //屏蔽广告（审核模式）
        public static bool canMaskWord;
        //原生广告是否在显示
        public static bool isShowNative;

        /// <summary>
        /// Videos still allowed to succeed: GrantVideoForTest adds to it and each successful
        /// showVideo takes one away; isVideoReady is true only while it is above zero.
        /// </summary>
        private static int s_VideosGrantedForTest;

        public static void InitSDK()
        {
            LogManager.Log("IdiomSDKManager: ad SDK stand-in, no ads available");
        }

        //测试专用：让接下来的 count 次视频播放成功
        public static void GrantVideoForTest(int count = 1)
        {
            // The count is added unchecked, so a negative count lowers the total. For example,
            // granting 1 and then -3 leaves -2, and showVideo fails until later grants lift it
            // above zero.
            s_VideosGrantedForTest += count;
        }

        public static void loadVideo()
        {
            LogManager.Log("IdiomSDKManager.loadVideo: no video source");
        }

        public static bool isVideoReady()
        {
            return s_VideosGrantedForTest > 0;
        }

        public static void showVideo(Action successfunc, Action failfunc)
        {
            // With nothing granted, only failfunc is called; the ?. skips a null callback without
            // throwing.
            if (s_VideosGrantedForTest <= 0)
            {
                LogManager.LogWarning("IdiomSDKManager.showVideo: no video ready");
                failfunc?.Invoke();
                return;
            }
            // Decremented before successfunc runs, so a callback that calls showVideo again sees
            // the lower count. For example, after a grant of 1, a nested call fails.
            s_VideosGrantedForTest--;
            successfunc?.Invoke();
        }

        public static void loadBannerAd()
        {
            LogManager.Log("IdiomSDKManager.loadBannerAd: no banner source");
        }

        public static bool readyBannerAd()
        {
            return false;
        }

        public static void hideBannerAd()
        {
            LogManager.Log("IdiomSDKManager.hideBannerAd: no banner shown");
        }

        public static void reshowBannerAd()
        {
            LogManager.Log("IdiomSDKManager.reshowBannerAd: no banner ready");
        }

        public static bool readyInterstitialAd()
        {
            return false;
        }

        public static void showInterstitialAd(Action showsuccess)
        {
            // Only logs; showsuccess is left uncalled.
            LogManager.LogWarning("IdiomSDKManager.showInterstitialAd: no interstitial ready");
        }

        public static void loadNative()
        {
            LogManager.Log("IdiomSDKManager.loadNative: no native ad source");
        }

        public static bool readyNative()
        {
            return false;
        }

        public static void showNative()
        {
            // readyNative always returns false, so this and the two variants below always set
            // isShowNative to false.
            isShowNative = readyNative();
        }

        public static void showNativeDown()
        {
            isShowNative = readyNative();
        }

        public static void showNativeMiddle()
        {
            isShowNative = readyNative();
        }

        public static void cleanNative()
        {
            isShowNative = false;
        }
    }
}
