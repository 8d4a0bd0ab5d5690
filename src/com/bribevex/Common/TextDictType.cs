namespace com.bribevex.Common{
	public enum TextDictType
	{
		/// <summary>
		/// Ids are grouped by range: the 1000s hold common words, the 5200s time units, the 9500s
		/// login text and the 10000s gameplay prompts. C# allows duplicate enum values, so check a
		/// new id against every block.
		/// </summary>
		Percent = 1000,
		Level1 = 1001,
		Level2 = 1002,
		Plus  =1003,
		Minus = 1004,
		Multiply = 1005,
		JingLianLevel = 1006,
		Wearer = 1007, //“穿戴者”
		UseItem = 1008, //"使用物品"
		ExpPlus = 1009, //"经验值 +"
		MessageBoxTitle = 1010, //messageBox标题
		QualityPinJi = 1011, //品级
		SquareBrackets = 1012, //“ ”
		Colon = 1013,  //“:”
		JinShengLevel=1014 ,    //进升等级
		JinJieLevel = 1015,    //进阶等级
		RemainTimes = 1016,    //‘剩余次数：’,
		Wan = 1017, //万
		ChouKaSuccess = 1018, //抽卡成功
		JiNeng=1019 , //技能：
		Days = 1020,	//天
		CountDownTime = 1021, //倒计时文字
		ExistMinGanWord = 1022, //存在敏感词文字
		Yi = 1023, //（x亿）组成“数值+单位”的形式
		JinTiao = 1024,
		EveryHour = 1025,
		Unit = 1026,

		/// <summary> 中文, 使用modify_15 interval1 split = four_eight (聊天界面) </summary>
		SecondsName = 5200, 
		MinuteName = 5201, 
		HourName = 5202, 
		DayName = 5203, 
		WeekName = 5204, 
		MonthName = 5205, 
		YearName = 5206, 
		TimeAgo = 5207, 

		LoginBanBenXinXi = 9500, // 版本信息:
		LoginMoRenFuWuQiMingCheng = 9501, // 默认服务器名称
		ServerWithZone = 9502, // {0}区.{1}服
		LoginChooseServerTip = 9503, // 请选择服务器
		BuyAready = 9504,	//已购买
		Yuan = 9505,	//元
		CurrentServerNoOpen = 9506,	//当前区服暂未开启

		LevelCount = 10000, //每XX关可购买
		BuyPrice = 10001, //购买价格提示
		GoldNoEnough = 10002, //金币不足
		DontPassAllLevel = 10003, // 请先全部通关
		RestartCurrentLevel = 10004, // 重玩本关
		LookVideoGetTiLi = 10005, // 观看视频免费获取1点体力
		TiLiUseUp = 10006, // 体力已经用全
		TiLiFull = 10007, //体力已满
		LookVideoGetTiLiHint = 10008, // 视频可得体力
		GetTiLi = 10009, //恢复提示
		FinishLevel = 10010, // 完成所有关卡
		TiLiAlreadyFull = 10011, // 体力已满
		AlreadyFull = 10012, // 已满
		GetRedPacketCondition = 10013, // 收集{0}颗星星可获得无门槛红包
		DontDeblockingCell = 10014, // 请先解锁房子继续收集
		HuoDe = 10015, // 获得
		RemainRefreshTimes = 10016, // 剩余
		RefreshTimesNotEnough = 10017, // 今日刷新次数用光了
		IsRestart = 10018, // 是否重新开始
		UnlockNewScene = 10019, // 解锁新场景
		ToUnlock = 10020, // 解锁
		ToUpgrade = 10021, // 升级
		/// <summary>
		/// Placed last but valued 1027, right after Unit = 1026. Since ids are explicit, a member's
		/// position in the list never changes its value.
		/// </summary>
		Level3 = 1027,
	}
}
