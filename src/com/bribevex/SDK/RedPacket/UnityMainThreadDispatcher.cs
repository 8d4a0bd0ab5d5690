using com.bribevex.Common;

namespace com.bribevex.SDK.RedPacket
{
    // 常驻物体: 红包请求的协程在它上面运行
    public class UnityMainThreadDispatcher : UnitySingletonPersistent<UnityMainThreadDispatcher>
    {
    }
}
