namespace com.bribevex.SDK.Cameras
{
    /// <summary>
    /// 镜头运动类型, 对应CameraMotionController中的运动参数类
    /// </summary>
    public enum MotionType
    {
        /// <summary> 匀速直线运动 </summary>
        Uniform,

        /// <summary> 匀减速直线运动 </summary>
        UniformRetarded,

        /// <summary> 匀加速直线运动 </summary>
        UniformAcceleration
    }
}
