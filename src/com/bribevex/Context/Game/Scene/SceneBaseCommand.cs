/*
 * Abstract base for scene commands that gives each command an injected scene model and scene
 * signal manager.
 */
namespace com.bribevex.Context.Game.Scene
{
    /// <summary>
    /// 本服务器上的场景登录登出的基类
    /// </summary>
    public abstract class SceneBaseCommand : CommandBase
    {
        [Inject]
        public SceneModel Model { get; set; }

        [Inject]
        public SceneSignalManager SignalManager { get; set; }
    }
}
