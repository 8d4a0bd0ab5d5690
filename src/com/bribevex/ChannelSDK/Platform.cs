/// <summary>
/// 平台定义，不允许主动修改！
/// </summary>
namespace com.bribevex.ChannelSDK
{
    /// <summary>
    /// Values are explicit and fixed. NONE is 0, so a zero-initialized field reads as no platform.
    /// </summary>
    public enum Platform
    {
        /// <summary>
        /// 默认值
        /// </summary>
        NONE = 0,
        /// <summary>
        /// 应用宝
        /// </summary>
        YYB = 1,
        /// <summary>
        /// UC
        /// </summary>
        UC = 2,
        /// <summary>
        /// 华为
        /// </summary>
        HuaWei = 3,
        /// <summary>
        /// 欧拍
        /// </summary>
        OPPO = 4,
        /// <summary>
        /// 小米
        /// </summary>
        MI = 5,
        /// <summary>
        /// 魅族
        /// </summary>
        MeiZu = 6,
        /// <summary>
        /// VIVO
        /// </summary>
        VIVO = 7,
        /// <summary>
        /// 泸州携宏
        /// </summary>
        XIEHONG = 8,
        /// <summary>
        /// 成都优橙
        /// </summary>
        YOUCHENG = 9,
        /// <summary>
        /// 玄彰
        /// </summary>
        XUANZANG = 10,
        /// <summary>
        /// 萝卜玩
        /// </summary>
        LUOBOWAN = 11,
        /// <summary>
        /// 急速包
        /// </summary>
        QUICK = 12
	}
	/// <summary>
	/// Separate from Platform, yet IOSQUICK reuses Platform.QUICK's value 12, and values jump from
	/// 12 to 17.
	/// </summary>
	public enum IOSPlatform
	{
		/// <summary>
		/// 急速包
		/// </summary>
		IOSQUICK = 12,
		/// <summary>
		/// 苹果商店
		/// </summary>
		IOSAPPSTORE = 17
	}
}
