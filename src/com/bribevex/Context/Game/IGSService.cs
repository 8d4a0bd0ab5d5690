namespace com.bribevex.Context.Game
{
    /// <summary>
    /// 游戏服务接口（GameContext 中绑定到 GSService，跨上下文注入各命令）
    /// </summary>
    public interface IGSService
    {
    }
}
