namespace com.bribevex.SDK
{
    /// <summary>
    /// 特效的挂接方式, 见EffectSegment.Emit
    /// </summary>
    public enum EffectType
    {
        /// <summary> 挂在身体挂点下 </summary>
        BindToBodyPoint,

        /// <summary> 放在特效根节点下, 每帧跟随身体挂点 </summary>
        FollowBodyPoint,

        /// <summary> 在身体挂点处出生, 之后不跟随 </summary>
        BornInBodyPoint,

        /// <summary> 挂在给定的Transform下 </summary>
        BindToTransform,

        /// <summary> 在世界坐标出生 </summary>
        BornInWorld
    }
}
