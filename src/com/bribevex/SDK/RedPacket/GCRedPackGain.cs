/*
 * Serializable server reply to claiming a red packet: an existence flag, the total, and this
 * claim's amount.
 */
using System;

namespace com.bribevex.SDK.RedPacket
{
    /// <summary>
    /// 现金红包领取返回
    /// </summary>
    [Serializable]
    public class GCRedPackGain : GCBase
    {
        public bool redPackExist;
        public int redPackTotal;//分
        public int amount;//本次领取，分
    }
}
