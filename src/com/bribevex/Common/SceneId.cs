namespace com.bribevex.Common
{
    /// <summary> 场景ID. via TankScene.txt 对应 SceneId.</summary>
    public enum SceneId
    {
        /// <summary> 第一个场景. </summary>
        SceneLoader = 1,

        /// <summary> 登录场景. </summary>
        Login, 
        
        /// <summary>
        /// Counts on from SceneLoader = 1, so Login is 2 and Hall is 3.
        /// </summary>
        Hall, 
    }
}
