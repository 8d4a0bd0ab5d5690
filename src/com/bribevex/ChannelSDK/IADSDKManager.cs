using System;

namespace com.bribevex.ChannelSDK
{
	/// <summary>
	/// Contract for an ad SDK wrapper, grouping video, banner, interstitial and native ad calls
	/// under one interface.
	/// </summary>
	public interface IADSDKManager
	{
		#region 基础接口

		void InitSDK();

		#endregion

		#region 视频接口

		void loadVideo(); //加载视频广告

		/// <summary>
		/// Takes separate success and failure callbacks, so the caller can react to either outcome
		/// of a video show.
		/// </summary>
		void showVideo(Action successfunc, Action failfunc); //展示视频广告


		bool isVideoReady(); //是否有可用的广告

		void cleanVideoAD();

		#endregion

		#region banner广告接口

		void loadBannerAd(); //加载banner广告

		void showBannerAdRect();

		void showBannerAd(); //展示banner广告

		void removeBannerAd();

		void hideBannerAd(); //隐藏广告

		void reshowBannerAd(); //重新展示广告

		bool readyBannerAd(); //检查广告是否准备完毕

		#endregion

		#region 插屏广告

		/// <summary>
		/// 插屏广告
		/// </summary>
		void loadInterstitialAd(Action loadsuccess);

		/// <summary>
		/// 插屏广告
		/// </summary>
		void showInterstitialAd(Action showsuccess);

		/// <summary>
		/// 插屏广告
		/// </summary>
		bool readyInterstitialAd();

		#endregion

		#region 原生广告

		/// <summary>
		/// 原生广告
		/// </summary>
		void loadNative();

		/// <summary>
		/// Overload of loadNative that also takes a callback for a successful load.
		/// </summary>
		void loadNative(Action loadsuccess);

		/// <summary>
		/// 展示原生广告
		/// </summary>
		void showNative();

		void showNativeDown();

		void showNativeMiddle();

		/// <summary>
		/// 原生广告
		/// </summary>
		bool readyNative();

		/// <summary>
		/// 原生广告（销毁）
		/// </summary>
		void cleanNative();

		#endregion
	}
}
