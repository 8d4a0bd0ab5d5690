namespace com.bribevex.Context.Game.SharpPuzzle
{
    /// <summary>
    /// 刷新红包按钮的参数
    /// </summary>
    public class RedPacketButtonParameter
    {
        //是否播放红包飘落动画
        public bool IsCanPlayRedPacketAnimation;
        //是否刷新按钮状态
        public bool IsRefreshButton;
    }
}
