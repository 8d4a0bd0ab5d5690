namespace com.bribevex.Common
{
    /// <summary> 场景类型. via TankSceneType.txt 对应 SceneType</summary>
    public enum SceneType
    {
        /// <summary>
        /// Implicit values start at 0: Game 0, Login 1, SceneLoader 2, Hall 3, Combat 4. These
        /// differ from SceneId's numbers.
        /// </summary>
        Game,
        
        Login,
        
        SceneLoader,
        
        Hall,
        
        Combat,
    }
}
