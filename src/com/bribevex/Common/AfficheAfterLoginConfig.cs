using System;

namespace com.bribevex.Common
{
    /// <summary>
    /// 登录后公告配置
    /// </summary>
    [Serializable]
    public class AfficheAfterLoginConfig : AfficheConfig
    {
    }
}
