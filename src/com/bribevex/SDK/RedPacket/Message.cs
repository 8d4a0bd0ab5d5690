/*
 * Pairs a protocol name with raw response bytes in readonly fields, so NetworkManager can queue
 * replies and read them later.
 */
namespace com.bribevex.SDK.RedPacket
{
    /// <summary>
    /// 收到的服务器消息：协议名与内容
    /// </summary>
    public class Message
    {
        public readonly string Type;
        public readonly byte[] Payload;

        public Message(string type, byte[] payload)
        {
            Type = type;
            Payload = payload;
        }
    }
}
