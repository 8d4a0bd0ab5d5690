/*
 * JSON-loaded float timings for UI effects, including the star delays in FuBen stage combat
 * settlement and the intervals and start times used by the DanChou and DanCiChouKa tank and
 * background animations.
 */
namespace com.bribevex.Common {
	public class UIEffectConfig : JsonData {
		public float FuBenStageCombatSettlementFirstStarTime;
		public float FuBenStageCombatSettlementStarInterval;
		public float DanCiChouKaZiTankGlowFullScreenStartTime; // 坦克光效后，播放全屏光效
		public float DanCiChouKaZiTankBackGroundChangColorTime;
	//单抽新界面
		public float DanChouBackGroundChangeColorTimeInterval;
		public float PlayJiZhuangXiangTime;
		public float PlayFullScreenTime; // 出现坦克多少秒，出现背景
		public float TankShowIntervalTime; // 单个坦克出现播放间隔
		public float NiuBiKaShowTime;
		public float HotAndRedTankShowIntervalTime;
		public float HotAndRedShowUITimeInterval;
	}
}
