namespace com.bribevex.Common
{
    /// <summary>
    /// 归属层级.
    /// </summary>
    /// <remarks>
    /// <see cref="http://docs.unity3d.com/ScriptReference/LayerMask.html">
    /// <see cref="http://docs.unity3d.com/Manual/LayersInternal.html">
    /// </remarks>
    public enum Layer
    {
        /// <summary> 默认层. </summary>
        /// <remarks>
        /// 坦克本体也包含该层，用于小地图.
        /// </remarks>
        Default = 0, 

        /// <summary> UI层 <see cref="com.bribevex.Context.UI.UIGenerator">. </summary>
        UI = 5, 

        /// <summary> 用户自定义层起始（7-1，{User Defined Layers}）也包括SortingLayer <see cref="http://docs.unity3d.com/Manual/SortingLayers.html">.
        UDFStart = 7, 

        /// <summary> 用户自定义层起始（8-1，{User Defined Layers}）. </summary>
        UI3D = 8, 

        /// <summary>
        /// Values are Unity layer indices, which must stay in 0 to 31. Use 1 &lt;&lt; value for a
        /// LayerMask; for example, Terrain 13 gives 8192.
        /// </summary>
        SceneHighlight = 9, 

        UI2DHighlight = 10, 

        UI3DHighlight = 11, 

        /// <summary>
        /// Index 12 is not assigned to any member here.
        /// </summary>
        Terrain = 13, 

        TerrainEffect = 14, 

        TankRole = 15, 

        TankEffect = 16,

        /// <summary> 地形层平台. </summary>
        StandTable = 17,

        Terrain_Surface = 18, 

        Map = 19,
    }
}
