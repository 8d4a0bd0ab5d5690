/*
 * Serializable JsonData subclass holding one flag, IsShowBeforeLogin.
 */
using System;

namespace com.bribevex.Common
{
    /// <summary>
    /// 公告配置
    /// </summary>
    [Serializable]
    public class AfficheConfig : JsonData
    {
        public bool IsShowBeforeLogin;
    }
}
