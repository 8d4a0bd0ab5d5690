/*
 * Sprite identifiers with explicit integer values running from 0 to 311 with no gaps or repeats.
 * Because every member states its value, moving a member does not change any id, while changing a
 * number changes the id wherever that member is used. Related members are mostly numbered in runs,
 * so a numbered member can be found from the first id of its run, but several runs break or sit
 * apart.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// The underlying type is the default int, so casting an int outside 0 to 311 gives an unnamed
    /// value rather than an error.
    /// </summary>
    public enum SpriteId
    {
        /// <summary>
        /// bg_1 to bg_5 take 0 to 4, so bg_N is N minus 1.
        /// </summary>
        bg_1 = 0,
        
		bg_2 = 1,
        
		bg_3 = 2,
        
		bg_4 = 3,
        
		bg_5 = 4,
        
		Image_HuoDe_BeiGuang = 5,
        
		/// <summary>
		/// baozha1 to baozha8 take 6 to 13, so baozhaN is 5 + N.
		/// </summary>
		baozha1 = 6,
        
		baozha2 = 7,
        
		baozha3 = 8,
        
		baozha4 = 9,
        
		baozha5 = 10,
        
		baozha6 = 11,
        
		baozha7 = 12,
        
		baozha8 = 13,
        
		Button_GuanQia_KaiShi = 14,
        
		Button_GuanQia_ShuaXinAnNiu = 15,
        
		Button_GuanQia_ZanTing = 16,
        
		Icon_Normal_ChiJi = 17,
        
		Icon_Normal_JinBi = 18,
        
		Image_GuanQia_Amazing = 19,
        
		Image_GuanQia_BianShen_GuoWang = 20,
        
		Image_GuanQia_BianShen_WangZi = 21,
        
		Image_GuanQia_DeFenDi = 22,
        
		Image_GuanQia_DeFenJinDu = 23,
        
		Image_GuanQia_DuiGou = 24,
        
		Image_GuanQia_Excellent = 25,
        
		Image_GuanQia_FenShu = 26,
        
		Image_GuanQia_Good = 27,
        
		Image_GuanQia_Great = 28,
        
		Image_GuanQia_JinDu_Di = 29,
        
		Image_GuanQia_JinDu_GuoWang = 30,
        
		Image_GuanQia_JinDu_QingWa = 31,
        
		Image_GuanQia_JinDu_WangZi = 32,
        
		/// <summary>
		/// XiaoJi1 and XiaoJi2 are 33 and 34, so the suffix plus 32 gives the id.
		/// </summary>
		Image_GuanQia_JinDu_XiaoJi1 = 33,
        
		Image_GuanQia_JinDu_XiaoJi2 = 34,
        
		Image_GuanQia_ShiJianJiangLi = 35,
        
		Image_GuanQia_ShuaXin_ShiPin = 36,
        
		Image_GuanQia_TiShi = 37,
        
		Image_GuanQia_Unbelievable = 38,
        
		Image_Normal_TiaoFu = 39,
        
		Panel_GuanQia_DeFenDiBan = 40,
        
		/// <summary>
		/// The FangKuai groups for Cheng, Fen, Hong, Huang, Lan and Lv follow the member order of
		/// ColorType with three members each, but Panel_GuanQia_FangKuai_Di at 44 sits after the
		/// Cheng group. A group's first id is therefore 41 for Cheng and 42 + 3 × the ColorType
		/// value for the rest: Fen 45, Hong 48, Lv 57.
		/// </summary>
		Panel_GuanQia_FangKuai_Cheng = 41,
        
		Panel_GuanQia_FangKuai_Cheng1 = 42,
        
		Panel_GuanQia_FangKuai_Cheng2 = 43,
        
		Panel_GuanQia_FangKuai_Di = 44,
        
		Panel_GuanQia_FangKuai_Fen = 45,
        
		Panel_GuanQia_FangKuai_Fen1 = 46,
        
		Panel_GuanQia_FangKuai_Fen2 = 47,
        
		Panel_GuanQia_FangKuai_Hong = 48,
        
		Panel_GuanQia_FangKuai_Hong1 = 49,
        
		Panel_GuanQia_FangKuai_Hong2 = 50,
        
		Panel_GuanQia_FangKuai_Huang = 51,
        
		Panel_GuanQia_FangKuai_Huang1 = 52,
        
		Panel_GuanQia_FangKuai_Huang2 = 53,
        
		Panel_GuanQia_FangKuai_Lan = 54,
        
		Panel_GuanQia_FangKuai_Lan1 = 55,
        
		Panel_GuanQia_FangKuai_Lan2 = 56,
        
		Panel_GuanQia_FangKuai_Lv = 57,
        
		Panel_GuanQia_FangKuai_Lv1 = 58,
        
		Panel_GuanQia_FangKuai_Lv2 = 59,
        
		Panel_GuanQia_FangKuai_XuXian = 60,
        
		Panel_GuanQia_GuangGaoKuang = 61,
        
		Panel_GuanQia_GuoGuanKuang = 62,
        
		Panel_GuanQia_HongBao = 63,
        
		Panel_GuanQia_XuanZeKuang = 64,
        
		Panel_GuanQia_ZiYuanKuang = 65,
        
		Panel_Normal_XinXiDi = 66,
        
		Image_GuanQia_BG1 = 67,
        
		Image_GuanQia_BG2 = 68,
        
		/// <summary>
		/// Ids 69 to 83 all carry the JieSuan prefix, one unbroken run of fifteen.
		/// </summary>
		Button_JieSuan_ChongWan = 69,
        
		Button_JieSuan_ZhuCheng = 70,
        
		Image_JieSuan_BeiGuang = 71,
        
		Image_JieSuan_JiangBei = 72,
        
		Image_JieSuan_MaiSui = 73,
        
		Image_JieSuan_QingWa_ShengLi = 74,
        
		Image_JieSuan_QingWa_ShiBai = 75,
        
		Image_JieSuan_TiaoFu = 76,
        
		Image_JieSuan_WanMeiTongGuan = 77,
        
		Image_JieSuan_XiaoJi_ShengLi = 78,
        
		Image_JieSuan_XiaoJi_ShiBai = 79,
        
		Image_JieSuan_Xing = 80,
        
		Image_JieSuan_XinJiLu = 81,
        
		Image_JieSuan_ZaiJieZaiLi = 82,
        
		Panel_JieSuan_TiShi = 83,
        
		Image_TongGuanHongBao = 84,
        
		Button_Normal_GuanBi = 85,
        
		Button_TongGuanHongBao = 86,
        
		Buttton_Normal_Huang = 87,
        
		Buttton_Normal_Lan = 88,
        
		Buttton_Normal_Lv = 89,
        
		/// <summary>
		/// YinXiao1, YinXiao2, YinYue1 and YinYue2 take 90 to 93, so each pair's 2 is its 1 plus
		/// one.
		/// </summary>
		Buttton_Normal_YinXiao1 = 90,
        
		Buttton_Normal_YinXiao2 = 91,
        
		Buttton_Normal_YinYue1 = 92,
        
		Buttton_Normal_YinYue2 = 93,
        
		Buttton_ZhuJieMian_JiaHao = 94,
        
		Icon_Normal_TiLi = 95,
        
		Image_HuoDe_BiaoTi = 96,
        
		Image_HuoDe_TiaoFu = 97,
        
		Image_Normal_ShiPin = 98,
        
		Image_Normal_TiLi = 99,
        
		Image_Normal_TiLiDi = 100,
        
		Image_Normal_XiaoShiPin = 101,
        
		Image_TiShiJianTou = 102,
        
		Image_XinShou_XiaoShou = 103,
        
		Image_ZhuanPan_HongBao = 104,
        
		Image_ZhuanPan_JinBi = 105,
        
		Image_ZhuanPan_ShuaXin = 106,
        
		Image_ZhuJieMian_TuJian = 107,
        
		Image_ZhuJieMian_ZhuanPan = 108,
        
		N_Image_XiaoWu_JuHua = 109,
        
		Panel_XinShou_XinXiKuang = 110,
        
		Panel_XinShouKuang = 111,
        
		Panel_ZhuJieMian_ZiYuanKuang = 112,
        
		/// <summary>
		/// Each ChangJing block starts with BG1 and BG2: 113 for ChangJing1, 122 for ChangJing2,
		/// 131 for ChangJing3 and 144 for ChangJing4. The blocks differ in length, so no fixed
		/// stride leads from one to the next.
		/// </summary>
		Image_ChangJing1_BG1 = 113,
        
		Image_ChangJing1_BG2 = 114,
        
		/// <summary>
		/// WuPin1 to WuPin5 take 115 to 119, so WuPinN is 114 + N here.
		/// </summary>
		Image_ChangJing1_WuPin1 = 115,
        
		Image_ChangJing1_WuPin2 = 116,
        
		Image_ChangJing1_WuPin3 = 117,
        
		Image_ChangJing1_WuPin4 = 118,
        
		Image_ChangJing1_WuPin5 = 119,
        
		/// <summary>
		/// Image_Player_Body_Lv1 and Image_Player_Head_Lv1 sit at 120 and 121, between the
		/// ChangJing1 and ChangJing2 runs.
		/// </summary>
		Image_Player_Body_Lv1 = 120,
        
		Image_Player_Head_Lv1 = 121,
        
		Image_ChangJing2_BG1 = 122,
        
		Image_ChangJing2_BG2 = 123,
        
		Image_ChangJing2_WuPin1 = 124,
        
		Image_ChangJing2_WuPin2 = 125,
        
		/// <summary>
		/// WuPin3_1 to WuPin3_4 take 126 to 129, so WuPin3_N is 125 + N, and WuPin4 follows at 130.
		/// </summary>
		Image_ChangJing2_WuPin3_1 = 126,
        
		Image_ChangJing2_WuPin3_2 = 127,
        
		Image_ChangJing2_WuPin3_3 = 128,
        
		Image_ChangJing2_WuPin3_4 = 129,
        
		Image_ChangJing2_WuPin4 = 130,
        
		Image_ChangJing3_BG1 = 131,
        
		Image_ChangJing3_BG2 = 132,
        
		Image_ChangJing3_WuPin1 = 133,
        
		Image_ChangJing3_WuPin2 = 134,
        
		Image_ChangJing3_WuPin3 = 135,
        
		Image_ChangJing3_WuPin4 = 136,
        
		/// <summary>
		/// WuPin5_1, WuPin5_2, WuPin6_1 and WuPin6_2 take 137 to 140; WuPin7 to WuPin9 continue at
		/// 141 to 143.
		/// </summary>
		Image_ChangJing3_WuPin5_1 = 137,
        
		Image_ChangJing3_WuPin5_2 = 138,
        
		Image_ChangJing3_WuPin6_1 = 139,
        
		Image_ChangJing3_WuPin6_2 = 140,
        
		Image_ChangJing3_WuPin7 = 141,
        
		Image_ChangJing3_WuPin8 = 142,
        
		Image_ChangJing3_WuPin9 = 143,
        
		Image_ChangJing4_BG1 = 144,
        
		Image_ChangJing4_BG2 = 145,
        
		Image_ChangJing4_WuPin1 = 146,
        
		Image_ChangJing4_WuPin2 = 147,
        
		Image_ChangJing4_WuPin3 = 148,
        
		Image_ChangJing4_WuPin4 = 149,
        
		/// <summary>
		/// In ChangJing4, WuPin5 has two parts at 150 and 151 but WuPin6 has one at 152, so offsets
		/// worked out for ChangJing3 do not carry over.
		/// </summary>
		Image_ChangJing4_WuPin5_1 = 150,
        
		Image_ChangJing4_WuPin5_2 = 151,
        
		Image_ChangJing4_WuPin6 = 152,
        
		Image_ChangJing4_WuPin7 = 153,
        
		Image_ChangJing4_WuPin8 = 154,
        
		Image_ChangJing4_WuPin9 = 155,
        
		/// <summary>
		/// Block_01 to Block_20 take 156 to 175, so Block_NN is 155 + NN.
		/// </summary>
		Block_01 = 156,
        
		Block_02 = 157,
        
		Block_03 = 158,
        
		Block_04 = 159,
        
		Block_05 = 160,
        
		Block_06 = 161,
        
		Block_07 = 162,
        
		Block_08 = 163,
        
		Block_09 = 164,
        
		Block_10 = 165,
        
		Block_11 = 166,
        
		Block_12 = 167,
        
		Block_13 = 168,
        
		Block_14 = 169,
        
		Block_15 = 170,
        
		Block_16 = 171,
        
		Block_17 = 172,
        
		Block_18 = 173,
        
		Block_19 = 174,
        
		Block_20 = 175,
        
		/// <summary>
		/// Block_Blink_01 to Block_Blink_06 take 176 to 181, so each is 175 + N, right after
		/// Block_20.
		/// </summary>
		Block_Blink_01 = 176,
        
		Block_Blink_02 = 177,
        
		Block_Blink_03 = 178,
        
		Block_Blink_04 = 179,
        
		Block_Blink_05 = 180,
        
		Block_Blink_06 = 181,
        
		/// <summary>
		/// Electric_01 to Electric_04 take 182 to 185, so Electric_N is 181 + N.
		/// </summary>
		Electric_01 = 182,
        
		Electric_02 = 183,
        
		Electric_03 = 184,
        
		Electric_04 = 185,
        
		Finger = 186,
        
		Finger_Down = 187,
        
		/// <summary>
		/// Guide_ members run from 188 to 200; Regular_Guide_Bg at 202 lies outside that run, after
		/// Red_Border.
		/// </summary>
		Guide_Bg = 188,
        
		Guide_Drag = 189,
        
		Guide_Intro = 190,
        
		Guide_Intro_Bg = 191,
        
		Guide_Next_Bg = 192,
        
		Guide_Next_Done = 193,
        
		Guide_Next_Mask = 194,
        
		Guide_Next_Text = 195,
        
		Guide_Next_Tip = 196,
        
		Guide_Play = 197,
        
		Guide_Red_Bg = 198,
        
		Guide_Window_Bg = 199,
        
		Guide_Window_Btn = 200,
        
		Red_Border = 201,
        
		Regular_Guide_Bg = 202,
        
		Start = 203,
        
		Tip_1 = 204,
        
		Tip_2 = 205,
        
		Tip_3 = 206,
        
		BlueSky = 207,
        
		Cloud_Middle = 208,
        
		Cloud_Bottom = 209,
        
		Cloud_Left_Right = 210,
        
		Cloud_Middle_Small = 211,
        
		Cloud_Top_Left = 212,
        
		Cloud_Top_Right = 213,
        
		Login_Bg = 214,
        
		Login_Blue = 215,
        
		Login_Purple = 216,
        
		Login_RedBag = 217,
        
		Login_Star = 218,
        
		Login_Start = 219,
        
		Login_Yellow = 220,
        
		/// <summary>
		/// Login_Yun_3 is 221, ahead of Login_Yun_1 at 224 and Login_Yun_2 at 225, so no fixed
		/// offset turns the Yun suffix into an id.
		/// </summary>
		Login_Yun_3 = 221,
        
		LoginRed_Block = 222,
        
		Mountain_Middle = 223,
        
		Login_Yun_1 = 224,
        
		Login_Yun_2 = 225,
        
		Main_BestScore = 226,
        
		Main_Blocks = 227,
        
		Main_BlueCircle = 228,
        
		Main_Cloud = 229,
        
		Main_CurrentScore = 230,
        
		Main_Pause = 231,
        
		Main_PinkBottom = 232,
        
		Main_PinkTop = 233,
        
		Main_Play = 234,
        
		Main_RedBag = 235,
        
		Main_White_Dot = 236,
        
		Mask = 237,
        
		Mouth = 238,
        
		Mouth_Tooth = 239,
        
		/// <summary>
		/// Main_White_Light at 240 comes after Mask, Mouth and Mouth_Tooth, so the Main_ members
		/// are 226 to 236 and then 240, not one unbroken run.
		/// </summary>
		Main_White_Light = 240,
        
		Audio_Close = 241,
        
		Audio_Start = 242,
        
		/// <summary>
		/// BestScore (243) and CurrentScore (246) are ids separate from Main_BestScore (226) and
		/// Main_CurrentScore (230).
		/// </summary>
		BestScore = 243,
        
		Blue_Light = 244,
        
		Count_Bg = 245,
        
		CurrentScore = 246,
        
		Expect_Block = 247,
        
		GameOver = 248,
        
		GameOver_Bg = 249,
        
		/// <summary>
		/// Item_0 to Item_2 take 250 to 252; the suffix starts at 0, so Item_N is 250 + N.
		/// </summary>
		Item_0 = 250,
        
		Item_1 = 251,
        
		Item_2 = 252,
        
		Item_Close = 253,
        
		Item_Grey_Btn = 254,
        
		Item_Red_Btn = 255,
        
		Item_Video = 256,
        
		Main_Block_Mask = 257,
        
		Pause_Bg = 258,
        
		Pause_Close = 259,
        
		Pause_Game = 260,
        
		Pause_Play = 261,
        
		Pause_Prompt = 262,
        
		Pause_Yes = 263,
        
		PlayAgain_Btn = 264,
        
		Restart = 265,
        
		Restart_Text = 266,
        
		Revive_Bg = 267,
        
		Revive_Btn = 268,
        
		Revive_Continue = 269,
        
		Star_Img = 270,
        
		Tree = 271,
        
		White_Bg = 272,
        
		White_Dot = 273,
        
		Image_Normal_BiaoTiDi = 274,
        
		Image_TuJian_BaoXiang = 275,
        
		Image_TuJian_KaiBaoXiang = 276,
        
		Image_TuJian_TiShi = 277,
        
		/// <summary>
		/// TuPian_Lv1 to TuPian_Lv3 take 278 to 280, but TuPian_Lv4 is 295, so Lv4 is not 277 + 4.
		/// </summary>
		Image_TuJian_TuPian_Lv1 = 278,
        
		Image_TuJian_TuPian_Lv2 = 279,
        
		Image_TuJian_TuPian_Lv3 = 280,
        
		Image_TuJian_WeiShouJi = 281,
        
		Panel_TuJian_BiaoTi1 = 282,
        
		Panel_TuJian_BiaoTi2 = 283,
        
		Panel_TuJian_BiaoTi3 = 284,
        
		Panel_TuJian_BiaoTi4 = 285,
        
		Panel_TuJian_KeLingJiang = 286,
        
		/// <summary>
		/// WanCheng_Lv1 to WanCheng_Lv4 take 287 to 290, so WanCheng_LvN is 286 + N.
		/// </summary>
		Panel_TuJian_TuJianKuang_WanCheng_Lv1 = 287,
        
		Panel_TuJian_TuJianKuang_WanCheng_Lv2 = 288,
        
		Panel_TuJian_TuJianKuang_WanCheng_Lv3 = 289,
        
		Panel_TuJian_TuJianKuang_WanCheng_Lv4 = 290,
        
		Panel_TuJian_TuJianKuang_WeiFaXian = 291,
        
		Panel_TuJian_TuJianKuang_WeiJieSuo = 292,
        
		Panel_TuJian_TuPianDi = 293,
        
		Panel_TuJian_XinXiDi = 294,
        
		Image_TuJian_TuPian_Lv4 = 295,
        
		Image_XunXian_YunYou1 = 296,
        
		Image_XunXian_YunYou2 = 297,
        
		Image_XunXian_YunZuo1 = 298,
        
		Image_XunXian_YunZuo2 = 299,
        
		Image_ZhuanPan_BiaoTi = 300,
        
		Image_ZhuanPan_XuanZhong = 301,
        
		Image_ZhuanPan_ZhuanPan = 302,
        
        // 消除界面用图（Sprite 表需有同 id 的行）
        OpenSound = 303,
        CloseSound = 304,
        /// <summary>
        /// Eat2 to Eat4 take 305 to 307, so EatN is 303 + N; there is no Eat1 member.
        /// </summary>
        Eat2 = 305,
        Eat3 = 306,
        Eat4 = 307,
        HintTitleYellow = 308,
        HintTitleRed = 309,
        Panel_Eliminate_DiaoLuoChongWu_Shu_A = 310,
        /// <summary>
        /// The compiler accepts duplicate enum values, so a new member needs a number not already
        /// used; 312 is the first free one after this highest value.
        /// </summary>
        Panel_Eliminate_DiaoLuoChongWu_Shu_B = 311,
    }
}
