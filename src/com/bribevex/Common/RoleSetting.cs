/*
 * Holds per-role progress, currency, stamina, turntable state and guide flags; GameRecord
 * serializes it to JSON and stores it under the role id. The list fields start as empty lists, so
 * a fresh role, such as the one GameRecord creates when nothing is stored yet, holds no null
 * lists. The remaining fields take their type defaults on a new role: zero, false or null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    public class RoleSetting : JsonData
    {
		public int BestScore;
		public List<int> GetBoxSceneIds = new List<int>();
		public string CurrentSharpPuzzleData;
		public bool FirstRedPacketIsGet;
		public bool FirstGame;
		public int GuideProgress;
		public string CurrentEliminateData;
        public int Level;						//主线关卡
		public int TargetLevel;
		public int RandomTargetLevel;			//随机关卡
		public int TiLi;						//体力
		public int ExtraTiLi;					//额外体力
		public int SceneLevel;					//场景等级 表示增加随机关卡
		public long RecoverTiLiEndTime;			//体力恢复结束时间
		public int Gold;						//金币
		public int HighestIntegral;   			//该赛季最高积分
		public int ChiJiTotalCount;             //连击的总数
		public List<int> RandomSceneMaskIds = new List<int>(); //保存翻牌玩法红包场景的翻牌进度
		public int RefreshPartsTimes;			//刷新挑战部件次数，即造成了多少次无法拼接状况
		public bool FirstRedPackageIsGet; 		//第一次获得红包引导
		public bool BeginnerGuidFirstPlayGame; 	// 是否播放过第一次游戏操作引导
		public bool BeginnerGuidFirstUpgadeScene; // 是否播放过第一次升级游戏场景UI的引导
		public bool BeginnerGuidFirstEnterLevel;  // 是否播放过第一次进行交通灯的游戏操作的引导
		public bool BeginnerGuidFirstEliminateOneLine; // 是否播放过第一次消除一行方块的引导
		public bool BeginnerGuidFirstEliminateMuiltLine; // 是否播放过第一次消除多行方块的引导
		public bool BeginnerGuidFirstEliminateMuiltLineGoldHint; // 是否播放过第一次消除多行方块的金币产生的引导
		public int RemainTimesTurntable; //转盘剩余次数
		public long LastTimeTurntable;



    } 
}
