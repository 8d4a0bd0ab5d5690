using System;

namespace com.bribevex.SDK.RedPacket
{
    /// <summary>
    /// 服务器返回协议基类
    /// </summary>
    [Serializable]
    public abstract class GCBase
    {
    }
}
