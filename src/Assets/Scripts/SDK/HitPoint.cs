namespace com.bribevex.SDK
{
    /// <summary>
    /// 模型受击挂接点, 模型里的挂点名为"PointHit_"+枚举名
    /// </summary>
    public enum HitPoint
    {
        /// <summary> 底盘受击 </summary>
        Base,

        /// <summary> 炮塔受击 </summary>
        Turret
    }
}
