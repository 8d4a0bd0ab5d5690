/*
 * Serializable server reply to a withdrawal request, carrying a success flag, an order id and the
 * red packet total.
 */
using System;

namespace com.bribevex.SDK.RedPacket
{
    /// <summary>
    /// 现金红包提现返回
    /// </summary>
    [Serializable]
    public class GCRedPackDraw : GCBase
    {
        public bool success;
        public string orderId;
        public int redPackTotal;//分
    }
}
