namespace com.bribevex.Common
{
    /// <summary> 音效使用规则：<see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
    public enum AudioId
    {
        /// <summary> 无 停止播放. </summary>
        Bgm = 100000,


        /// <summary> 点击. </summary>
        Button = 200000,

        /// <summary> 关闭. </summary>
        Close,

        /// <summary> 下联. </summary>
        DownPart,

        /// <summary>
        /// Takes 200003, counted on from Button = 200000 through Close and DownPart. This UI block
        /// runs up to BonusTime = 200011. Voice lines are pinned at 300000 to 300005, and effect
        /// sounds count up from 400000 to UIClickTapSubtle = 400015. Inserting a member inside a
        /// counted block shifts every later value in that block, while the explicit block starts
        /// stay put.
        /// </summary>
        TakeUpPart,

        /// <summary> 消除. </summary>
        Eliminate,

        /// <summary> 胜利结算. </summary>
        SettlementSuccess,

        /// <summary> 失败结算. </summary>
        SettlementFailed,

        /// <summary> 获得道具. </summary>
        ItemGet,

        /// <summary> 获得金币. </summary>
        GetGold,

        /// <summary> 换图. </summary>
        ForgChange,

        /// <summary> 过关. </summary>
        PassLevel,

        /// <summary> 奖励时间. </summary>
        BonusTime,


        /// <summary> 语音. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        HongBaoLaiLa = 300000,

        /// <summary> 语音. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        Good = 300001,

        /// <summary> 语音. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        Great = 300002,

        /// <summary> 语音. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        Excellent = 300003,

        /// <summary> 语音. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        Amazing = 300004,

        /// <summary> 语音. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        Unbelievable = 300005,


        /// <summary> 音效. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        BlockEat = 400000,

        /// <summary> 音效. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        BlockNoMove,

        /// <summary> 音效. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        BlockRelease,

        /// <summary> 音效. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        BlowingBooster,

        /// <summary> 音效. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        BlowingEffect,

        /// <summary> 音效. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        CollectorGhost,

        /// <summary> 音效. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        ComboEffect,

        /// <summary> 音效. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        LevelOverText,

        /// <summary> 音效. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        LevelStartLite,

        /// <summary> 音效. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        MonsterEat,

        /// <summary> 音效. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        RowHighlight,

        /// <summary> 音效. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        SlideySoundtrack,

        /// <summary> 音效. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        SmasherBooster,

        /// <summary> 音效. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        SmasherBoosterHit,

        /// <summary> 音效. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        UIClickTapHybrid,

        /// <summary> 音效. <see cref="Context.Game.SharpPuzzle.Model.AudioModel"> </summary>
        UIClickTapSubtle,
    }
}
