namespace com.bribevex.SDK
{
    /// <summary>
    /// 模型部件挂接点, 模型里的挂点名为"Point"+枚举名, 见ModelHelper.ModelPointDict
    /// </summary>
    public enum BodyPoint
    {
        /// <summary> 底盘 </summary>
        Part_Base,

        /// <summary> 炮塔 </summary>
        Part_Turret,

        /// <summary> 底盘影子 </summary>
        Shadow_Base,

        /// <summary> 尾焰, 可有多个, 见ModelHelper.GasVentModelPoints </summary>
        FX_GasVent
    }
}
