namespace com.bribevex.SDK
{
    /// <summary>
    /// 模型受击挂接点, 模型里的挂点名为"PointHit_"+枚举名
    /// </summary>
    public enum HitPoint
    {
    }
}
