namespace com.bribevex.Common
{
	/// <summary>
	/// Non-zero values are distinct powers of two, usable as combinable bits. The value 1 is left
	/// unused.
	/// </summary>
	public enum TankViewDataType
	{
        /// <summary> 无效类型. </summary>
		Invalid = 0,
        
        /// <summary> 创建. </summary>
        Create = 2,
        
        /// <summary> 销毁. </summary>
        Destroy = 4,

        /// <summary> 隐藏 </summary>
        YinCang = 8,
	}
}
