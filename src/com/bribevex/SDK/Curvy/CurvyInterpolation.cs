namespace com.bribevex.SDK.Curvy
{
    /// <summary>
    /// 样条线插值方式
    /// </summary>
    public enum CurvyInterpolation
    {
        /// <summary> Kochanek-Bartels曲线, 由CurvySpline.Bias调整偏向 </summary>
        TCB
    }
}
