/*
 * Serializable holder for general game tuning read from JSON: stage layout, tank shadow resource
 * paths, hall and draw-card camera and tank timings, story timing, and various IDs and VIP limits.
 * The one computed member adjusts the hall camera field of view for the screen ratio.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    [Serializable]
    public class ClientGameConfig : JsonData
    {
        /// <summary>
        /// 关卡地图拖动会使视图中显示的内容和背景图范围不一致，需要对背景进行尺寸矫正，这里配置矫正数值
        /// </summary>
        public float StageScrollViewContentExtraWidth;
        public float TankSpeedShaderValueRate;
        /// <summary>
        /// The twelve shadow paths come from 2 parts (base, turret) × 2 roles (attack, defend) × 3
        /// times of day (morning, noon, dusk).
        /// </summary>
        public string TankBaseAttackMorningShadowResourcePath;
        public string TankTurretAttackMorningShadowResourcePath;
        public string TankBaseAttackNoonShadowResourcePath;
        public string TankTurretAttackNoonShadowResourcePath;
        public string TankBaseAttackDuskShadowResourcePath;
        public string TankTurretAttackDuskShadowResourcePath;
        public string TankBaseDefendMorningShadowResourcePath;
        public string TankTurretDefendMorningShadowResourcePath;
        public string TankBaseDefendNoonShadowResourcePath;
        public string TankTurretDefendNoonShadowResourcePath;
        public string TankBaseDefendDuskShadowResourcePath;
        public string TankTurretDefendDuskShadowResourcePath;

        public int ArenaRankPosWidth;
        public int ArenaRankPosHight;
        public float BattleReportMinSendIntervalTime;
        public float ModelHeadHeightOffset;
        public bool EnableBeginnerGuide;
        public string LoginAndHallFlagPath;
        /// <summary>
        /// Default tank IDs are an array here and a List for the next field, so callers index the
        /// two differently.
        /// </summary>
        public int[] DefaultHallTankTemplateIds;
        public List<int> DefaultZhuanJingTankTemplateIds;
        /// <summary>
        /// 默认使用坦克的进阶等级
        /// </summary>
        public int DefaultTankJinJieLevel;
        /// <summary>
        /// 默认展示的涂装id
        /// </summary>
        public int DefaultShowTuZhuangTemplateId;

        public float HallCameraSwipeSpeedRate;
        public float HallCameraSwipeMoveTime;
        public float HallCameraFieldOfView;
        /// <summary>
        /// 公用坦克的移动速度  （玩家大厅坦克+激战国度开场坦克）
        /// </summary>
        public float UITankMoveSpeed;
        public float HallTankAppearTime; 
        public float HallTankMoveTime; 
        public float DrawCardTankMoveTime;
        public float DrawCardTankMoveToStopPointTime;
        public float DrawCardTankStayTime;
        public float StoryOnePlayDelayTime;
        public float StoryOnePlayTime;
        public float StoryOnePlayStayTime;
        public float JiaoFeiRewardShowTime;
        public float TankArrayTankRotationSpeed;
        public float WorldMapZoomSensitivity;
        /// <summary>
        /// 战斗播放的剧本id
        /// </summary>
        public int FirstBattlePlayRoundId;
        /// <summary>
        /// 铭匠宝箱id 这些只是和NPCID是1对1对应起来了，战役0传NPCID也可以
        /// </summary>
        public int MingJiangBoxId;
        public int GlodBoxKeyId;
        /// <summary>
        /// Only the limit values are stored here; the comparison against a player's VIP level lives
        /// elsewhere.
        /// </summary>
        public int SkipVipLimit;
        public int ShiLianSkipVipLimit;
        public int RequestTickTime;


        /// <summary>
        /// Adds ten times the screen ratio difference, so a base of 40 with a difference of 0.5
        /// gives 45. Unlike BattleConfig.CameraAmendFieldOfView, there is no IsOverScale check, so
        /// the adjustment always applies.
        /// </summary>
        public float HallCameraAmendFieldOfView {
            get { return HallCameraFieldOfView + ManagerMediator.ScreenDevice.ScreenRatioDiff * 10f; }
        }
    }
}
