namespace com.bribevex.Common
{
    /// <summary>
    /// 相机层级.
    /// </summary>
    /// <remarks>
    /// 相机层级对应的作用：
    /// <see cref="Common.CameraControllBase"> 
    /// </remarks>
    public enum CameraDepth {
        /// <summary>
        /// Unity renders lower depths first, so Scene at -1 draws under UI at 10 and 11, and
        /// highlights at 20 to 22 draw on top.
        /// </summary>
        Scene = -1, 
        UI2D = 10, 
        UI3D = 11, 
        SceneHighlight = 20, 
        UI2DHighlight = 21, 
        UI3DHighlight = 22, 
    }
}
