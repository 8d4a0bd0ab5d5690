namespace com.bribevex.SDK.RedPacket
{
    /// <summary>
    /// 红包事件监听器
    /// </summary>
    public interface RedPacketListener
    {
        //红包信息初始化成功
        void onInitSuccess();

        //点击拆红包（没有等待中的领取请求时）
        void onOpen();
    }
}
