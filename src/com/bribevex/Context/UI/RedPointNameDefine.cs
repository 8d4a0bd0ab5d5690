/*
 * Declares a fixed set of named integer identifiers as an enum nested in RedPointNameDefine. Every
 * member has an explicit value, so declaration order carries no meaning, and adding or moving a
 * member leaves the other values unchanged. Values are grouped by blank lines rather than sorted.
 * The compiler accepts two names with one value, so a new value must be checked against the whole
 * list.
 */
namespace com.bribevex.Context.UI
{
	/// <summary>
	/// Holds no state of its own; members are reached as RedPointNameDefine.RedPointNameType.X.
	/// </summary>
	public class RedPointNameDefine
	{
		/// <summary>
		/// Backed by int, so every value must stay within int's range; the largest here, 310150301,
		/// is well under 2147483647. Enum.GetValues lists members sorted by value, not in the order
		/// they are written.
		/// </summary>
		public enum RedPointNameType : int
		{          
			/// <summary>
			/// Values need not rise with declaration order: ChouKaHotBox and ChouKaRedBox take 3096
			/// and 3097 right after ChouKaJinBox at 3005.
			/// </summary>
			ChouKaZhuJieMian = 1001,
			ChouKa2JiJieMianPuTong = 2001,
			ChouKa2JiJieMianRedCard = 2002,
			ChouKa3ZiKa = 3001,
			ChouKa3JinKa = 3002,
			ChouKa3HotKa = 3003,
			ChouKa3RedKa = 3004,
			ChouKaJinBox = 3005,
			ChouKaHotBox = 3096,
			ChouKaRedBox = 3097,

			ZhenRongZhuJieMian = 1002,
			ZhenRong1ChengYuanBtn = 32001,
			ZhenRong1ChengYuanKong1 = 42001,

			ZhenRong1ChengYuanKong1ZhuangBei = 50001,
			ZhenRong1ChengYuanKong1Change = 50002,
			ZhenRong1ChengYuanKong1JinJie = 50003,

			BagZhuJieMianRed = 1003,
			BagZhuJieMianNew = 1004,

			/// <summary>
			/// Each ErJiJie member and its New partner take consecutive values, from 2101/2102 up
			/// to 2113/2114, and BagTeJiPopRedpoint/BagTeJiPopNew continue the run with 2115/2116.
			/// </summary>
			BagTankErJiJie = 2101,
			BagTankErJiJieNew = 2102,

			BagDaoJuErJiJie = 2103,
			BagDaoJuErJiJieNew = 2104,

			BagEquipErJiJie = 2105,
			BagEquipErJiJieNew = 2106,

			BagXunZhangErJiJie = 2107,
			BagXunZhangErJiJieNew = 2108,

			BagTuZhiErJiJie = 2109,
			BagTuZhiErJiJieNew = 2110,

			BagChengYuanErJiJie = 2111,
			BagChengYuanErJiJieNew = 2112,

			BagMingJiangErJiJie = 2113,
			BagMingJiangErJiJieNew = 2114,

			BagTeJiPopRedpoint = 2115,//装备特机-弹出
			BagTeJiPopNew = 2116,
			/// <summary>
			/// These two continue the odd/even run declared below: 33015 follows
			/// BagMingJiangSuiPianBiaoQian at 33013, and 33016 follows BagMingJiangNew at 33014.
			/// </summary>
			BagTeJiSuiPianBiaoQian = 33015,
			BagTeJiInBagNew = 33016,


			/// <summary>
			/// The New members here hold the even values 33002 to 33014, while the SuiPianBiaoQian
			/// members below hold the odd values 33001 to 33013 in the same item order.
			/// </summary>
			BagTankNew = 33002,
			BagDaoJuNew = 33004,
			BagEquipNew = 33006,
			BagXunZhangNew = 33008,
			BagTuZhiNew = 33010,
			BagChengYuanNew = 33012,
			BagMingJiangNew = 33014,

			BagTankSuiPianBiaoQian = 33001,
			BagDaoJuSuiPianBiaoQian = 33003,
			BagEquipSuiPianBiaoQian = 33005,
			BagXunZhangSuiPianBiaoQian = 33007,
			BagTuZhiSuiPianBiaoQian = 33009,
			BagChengYuanSuiPianBiaoQian = 33011,
			BagMingJiangSuiPianBiaoQian = 33013,

			/// <summary>
			/// Email, RankingList (2114000) and HaoYou (2114002) sit one apart though they are
			/// declared in separate groups, so nearby numbers may already be taken elsewhere in the
			/// list.
			/// </summary>
			Email = 2114001,

			Mainshop = 1150,
			DuiHuanShop = 1151,
			ShopTank = 2115000,
			ShopEquipReward = 2115001,
			ShopShengWangReward = 2115002,
			ShopJunTuanReward = 2115003,
			ShopTuZhi = 2115004,
			ShopMingJiang = 2115005,
			ShopXingYun = 2115006,

			TankShiLian = 2101104,
			RenWuChengJiuZhuJieMian = 1005,
			RenWuBiaoQian = 2201,
			ChengJiuBiaoQian = 2202,
			TankDaShiFirst = 4008,
			TankDaShiSecond = 4020,

			HuoDongStatic = 1124,
			HuoDongDynamic = 1120,

			HuiShou = 1130,//弹出界面

			KeJi = 1010,

			FuBen = 1012,

			OtherFunction = 1140,

			ChatZhuJieMian = 1160,
			ChatSiLiaoBtn = 2116001,
			ChatJunTuanBtn = 2116002,
			ChatZhenYingBtn = 2116003,
			ChatSiLiaoCondition = 3116001,
			ChatSiLiaoChtFriendCondition = 31160010,
			ChatJunTuanCondition = 3116002,
			ChatZhenYingCondition = 3116003,

			WorldMain = 1170,
			ZhenYin = 2117000,
			YunBiao = 2117001,

			JiaLiNingMain = 1180,
			JiaLiNingZhenYing = 2118001,
			WorldListBtn = 2117002,

			ZhenYinCondition = 3117000,

			YunBiaoCondition = 3117001,
			JuDianTouZi = 3117002,
			JuDianChaiFang = 3117003,
			HuSongYaoQing = 3117004,


			TiaoZhanMain = 1011,
			QiangDiLaiXi = 2101105,
			QiangDiLaiXiShangHai = 310110501,
			QiangDiLaiXiCanYu = 310110502,

			ZhanGongMain = 1013,
			ZhanGongToggle = 2101301,
			ZhanGongCondition = 310130101,

			JinXiuMain = 1006,
			JinXiuMingJiang = 1014,
			MingJiangKong1 = 2101401,
			MingJiangKong1CanShangZhen = 310140101,
			MingJiangKong1CanExhangge = 310140102,


			JiaoFei = 2101110,
			JiaoFeiQiYu = 3101111,
			JiaoFeiHasPaoDan = 3101112,
			JiaoFeiTreasureBox = 3101113,

			JingJiChang = 2101100,
			JingJiChangRemainAttackCount = 3101110,
			JingJiChangCanLingReward = 3101100,

			JunTuanMain = 1015,
			JunTuanBuild = 2101501,
			JunTuanBuildCondition = 310150101,
			JunTuanBuildBoxCondition = 310150102,
			JunTuanFuBen = 2101502,
			JunTuanFuBenConditon = 310150201,
			JunTuanFuBenBox1Conditon = 310150202,
			JunTuanFuBenBox2Conditon = 310150203,
			JunTuanShenQingList = 2101503,
			JunTuanShenQingBtnList = 310150301,

			EquipCanEquip = 41001,//装备的按钮
			EquipCanChange = 41002,//装备中的按钮
			EquipCanShengJi = 41003,//改造

			XunZhangCanEquip = 41013,//装备的按钮
			XunZhangCanChange = 41014,//装备中的按钮
			XunZhangCanJingJie = 41015,//精炼

			EquipSlot1 = 31001,
			XunZhangSlot1 = 31005,

			Slot1TankShengJi = 400011,
			Slot1TankJinJie = 400017,
			GaiZao1Condition = 400023,
			Slot1TankShengXing = 400029,

			SlotTankShengJiToggle = 30011,
			SlotTankJinJieToggle = 30012,
			GaiZaoToggle = 30013,
			SlotTankShengXingToggle = 30014,

			Slot1Tank1 = 30001,
			Slot1Tank1Toggle = 2003,

			ZhuangJiaMonster = 2101101,

			JingYingFuBenMission = 2101200,
			PuTongFuBenMission = 2101201,
			RiChangFuBen = 2101202,
			RiChangFuBenChaoPiao = 3101202,
			RiChangFuBenJingYan = 3101203,
			RiChangFuBenZhanJi = 3101204,
			RiChangFuBenJingMiLingJian = 3101205,
			RiChangFuBenYouSeJinShu = 3101206,
			RiChangFuBenShuoMingShu = 3101207,
			RiChangFuBenXiYouGangCai = 3101208,
			DuoRenFuBen = 3101209,

			TankHuiShou = 2113000,
			BuJianShou = 2113001,
			MingJiangShou = 2113002,
			TuZhiShou = 2113003,
			ChengYuanShou = 2113004,
			PeiJianHeCheng = 2113005,
			TeJiHuiShou = 2113006,

			HaoYou = 2114002,
			HaoYouRequest = 3114003,
			HaoYouZengSongNaiLi = 3114002,

			RankingList = 2114000,

			ShiZhanYanXi = 2101102,
			ShiZhanYanXiRemainChuZhengTimes = 3101103,
			ShiZhanYanXiCanSaoDang = 3101102,

			TankArrayKong1ZhuanJing = 2009,

			DaShiTankArrayKong1 = 3016,
			DaShiTankArrayKong2 = 3017,
			DaShiTankArrayKong3 = 3018,
			DaShiTankArrayKong4 = 3019,
			DaShiTankArrayKong5 = 3020,
			DaShiTankArrayKong6 = 3021,

			DengJiLiBao = 3112000,
			BuJi = 3112001,
			MeiRiQianDao = 3112002,
			WuWanJinTiao = 3112003,
			ZhaoXianNaShi = 3112004,
			YueKa1 = 3112005,
			YueKa2 = 3112006,

			FuLiFangSong = 1121,
			JiFenZhuanPan1 = 3112008,
			JiFenZhuanPan2 = 3112009,
			XianShiZhuanHuan = 3112010,
			ChengZhangJiJin = 3112011,
			QuanMingFuLi = 3112012,
			FenXiangYouLi = 3112013,
			ShouChongDaLiBao = 3112014,
			HaoHuaQianDao = 3112015,

			XianShiShenZhuangMain = 1122,
			XianShiShenZhuang1 = 2112016,
			XianShiShenZhuang2 = 2112017,

			XingYunNvShenMain = 1123,
			DanChongHuiKui = 3112018,
			XianShiZheKou = 3112019,
			YunYouShangRen1 = 3112020,
			YunYouShangRen2 = 3112021,

			LianChongHaoLi = 3112022,
			JiFenDuiHuan = 3112023,
			ZhouJiJin = 3112025, 
			ChongZhiFangSong = 3112026,
			VipFuLiEveryDay = 3112027,
			VipFuLiWeekly = 3112028,
			TuanXiao = 3112029,

			/// <summary>
			/// Most Toggle members reuse the digits of another member with a leading 2 in place of
			/// 3, e.g. DengJiLiBaoToggle 2112000 against DengJiLiBao 3112000. YueKaToggle 2112005
			/// matches only YueKa1, and JiFenZhuanPanToggle 2112008 matches only JiFenZhuanPan1.
			/// </summary>
			DengJiLiBaoToggle= 2112000,
			BuJiToggle = 2112001,
			MeiRiQianDaoToggle = 2112002,
			WuWanJinTiaoToggle = 2112003,
			ZhaoXianNaShiToggle = 2112004,
			YueKaToggle = 2112005,
			FuLiFangSongToggle = 2112007,
			JiFenZhuanPanToggle = 2112008,
			XianShiZhuanHuanToggle = 2112010,
			ChengZhangJiJinToggle= 2112011,
			QuanMingFuLiToggle = 2112012,
			FenXiangYouLiToggle = 2112013,
			ShouChongDaLiBaoToggle = 2112014,
			HaoHuaQianDaoToggle = 2112015,
			DanChongHuiKuiToggle = 2112018,
			XianShiZheKouToggle = 2112019,
			YunYouShangRenToggle = 2112020,
			LianChongHaoLiToggle = 2112022,
			JiFenDuiHuanToggle = 2112023,
			XingYunNvShenToggle = 2112024,
			ZhouJiJinToggle = 2112025,
			ChongZhiFangSongToggle = 2112026,
			/// <summary>
			/// VIPFuLi has no Toggle suffix but pairs with VipFuLiEveryDay (3112027) in the same
			/// way.
			/// </summary>
			VIPFuLi = 2112027,
			JunBeiJingSaiToggle = 2112028,
			ShopShenMi = 2115007,
			ShopTeJi = 2115008,

			ZhenRong1TeJiBtn = 32101,
			ZhenRong1TeJi1 = 43001,
			ZhenRong1TeJi1ZhuangBei = 51001,
			ZhenRong1TeJi1Change = 51002,
			ZhenRong1TeJi1ShengJi = 51003,
			ZhenRong1TeJi1JinJie = 51004,


			FanJiZhan = 2101106,

			/// <summary>
			/// RongYaoBeiSai has the same value, 1180, as JiaLiNingMain, and RongYaoBeiSaiReward
			/// has the same value, 2118001, as JiaLiNingZhenYing. Each pair is one enum value, so
			/// comparisons cannot tell the names apart, parsing either name gives that value, and
			/// ToString of it may return either name.
			/// </summary>
			RongYaoBeiSai = 1180,
			RongYaoBeiSaiReward = 2118001,
			RongYaoBeiSaiJingCaiTimes = 2118002,
			RongYaoKuaFuSai = 1181,
			RongYaoKuaFuSaiReward = 2118101,
			RongYaoKuaFuSaiMoBai = 1182,
			BossMaQiNuo = 2119001,
		}
	}
}
