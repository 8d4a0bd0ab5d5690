/*
 * Extends the scene command base with an injected message payload, typed as object, for
 * message-handling commands.
 */
namespace com.bribevex.Context.Game.Scene
{
    /// <summary>
    /// 本服务器上的场景登录登出的消息处理基类
    /// </summary>
    public abstract class SceneBaseMessageHandleCommand : SceneBaseCommand, IMessageHandleCommand
    {
        [Inject]
        public object MessageContent { get; set; }
    }
}
