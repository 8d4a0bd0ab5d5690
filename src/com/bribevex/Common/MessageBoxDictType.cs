/*
 * Message box kinds with explicit values 1 to 14; no member has 0, so default(MessageBoxDictType)
 * matches no name.
 */
namespace com.bribevex.Common{
	/// <summary>
	/// 弹框说明的类型
	/// 内容请自定义下去.
	/// 在TextDict.txt中添加消息
	/// </summary>
	public enum MessageBoxDictType
	{
		LoginError = 1,
		Reconnect = 2,
		SeverClose = 3,
		SeverClosing = 4,
		FunctionUnavailable = 5,
		LogOut = 6,
		DataLoadingError = 7,
		GoodLuckBoxBuy = 8,
		BeginnerSkip = 9,
		FangChenMi1  = 10,
		FangChenMi2  = 11,
		ForceUpdate  = 12,
		MessageBox3  = 13,
		/// <summary> 退出提示 </summary>
		ExitTishi = 14,
	}
}
