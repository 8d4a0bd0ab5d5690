public class CountDownTimeDefine
{
    /// <summary>
    /// Values become timer keys through ToString(), so renaming a member changes its key.
    /// </summary>
    public enum CountDownType
    {
        DrawCardZiTank,
        DrawCardHotTankBatch,
        DrawCardHotTankFreeTimes,
        DrawCardRedTankBatch,
        DrawCardRedTankFreeTimes,
        HaoYouRecommendRefreshTimes,
        HumanAutoRecoveryPropTiLi,
        HumanAutoRecoveryPropNaiLi,
        HumanAutoRecoveryPropTiaoZhanCiShu,
        ZhanKuangInfo,
        OtherZhanKuangInfo,
        NoBattleEndTime,
        YouTianBox,
        HallTankMove,
        CenterCityAutoBuildTime,
        XianShiZhuanHuan,
        XianShiShenZhuang,
        WorldMapZhenYingZhanTime,
        WorldMapJunTuanZhanTime
    }
}
