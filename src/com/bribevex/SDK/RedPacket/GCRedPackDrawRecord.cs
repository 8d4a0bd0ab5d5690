/*
 * Serializable server reply to a withdrawal record query: an existence flag, creation time,
 * amount, order id and completion flag.
 */
using System;

namespace com.bribevex.SDK.RedPacket
{
    /// <summary>
    /// 提现记录查询返回
    /// </summary>
    [Serializable]
    public class GCRedPackDrawRecord : GCBase
    {
        public bool recordExist;
        public long createTime;//毫秒
        public int amount;
        public string orderId;
        public bool completed;
    }
}
