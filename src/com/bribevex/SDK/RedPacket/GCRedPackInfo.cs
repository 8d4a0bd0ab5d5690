/*
 * Serializable server reply to red packet setup, with an id, an existence flag and the total.
 */
using System;

namespace com.bribevex.SDK.RedPacket
{
    /// <summary>
    /// 红包初始化返回
    /// </summary>
    [Serializable]
    public class GCRedPackInfo : GCBase
    {
        public string id;
        public bool redPackExist;
        public int redPackTotal;//分
    }
}
