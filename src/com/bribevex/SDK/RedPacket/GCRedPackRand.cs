/*
 * Serializable server reply to the red packet draw, holding only an existence flag.
 */
using System;

namespace com.bribevex.SDK.RedPacket
{
    /// <summary>
    /// 现金红包开奖返回
    /// </summary>
    [Serializable]
    public class GCRedPackRand : GCBase
    {
        public bool redPackExist;
    }
}
