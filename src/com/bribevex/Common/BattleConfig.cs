using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// Battle presentation timings, resource paths and template ids. Durations are float values in
    /// seconds where the field comments say time.
    /// </summary>
    public class BattleConfig : JsonData
    {
        /// <summary>
        /// 坦克战斗bgm3d音源设置 
        /// </summary>
        public float AudioSouceSpatialBlend;
        /// <summary>
        /// Min and max distance for the same 3D BGM source as the spatial blend above. Keep min
        /// below max so the distance rolloff has a range.
        /// </summary>
        public float AudioSouceMinDistance;
        public float AudioSouceMaxDistance;
        /// <summary>
        /// 战斗速度设置
        /// </summary>
        public CombatTimeScaleData[] CombatTimeScales;

        /// <summary>
        /// 铭匠宝箱攻击演出播放时间
        /// </summary>
        public float MingJiangCombatPlayTime;

        public float MingJiangCombatPlayOpenBackTime;
        /// <summary>
        /// 属性增益 受击buff表现延迟时间
        /// </summary>
        public float TankHeadRightShowTimeAfterUpOfAttributeAndBuff;
        /// <summary>
        /// 受击后，buff应该出现的时间
        /// </summary>
        public float TankBuffShowTimeAfterDamageOfHit;
        /// <summary>
        /// 行动时，先行动的坦克，buff出现时间
        /// </summary>
        public float TankBuffShowTimeAfterAction;
        /// <summary>
        /// 不同类型的buff trigger展示间隔
        /// </summary>
        public float DifferentTypeBuffShowIntervalTime;
        /// <summary>
        /// 相同类型的buff trigger展示间隔
        /// </summary>
        public float TejihpTriggerShowIntervalTime;
        /// <summary>
        /// 坦克开火前坦克车头的角度保持时间
        /// </summary>
        public float TankRotateSpeedBeforeFire;
        /// <summary>
        /// 非坦克开火前车头的角度保持时间
        /// </summary>
        public float NonTankRotateSpeedBeforeFire;
        /// <summary>
        /// 坦克连续开火的时间间隔
        /// </summary>
        public float ActionIntervalTime;
        /// <summary>
        /// 普通能力触发时，which模型发光的时间间隔
        /// </summary>
        public float SkillLiHuiDelayTime;
        /// <summary>
        /// 普通能力触发时，which模型发光的持续时间
        /// </summary>
        public float SkillLiHuiDurationTime;
        /// <summary>
        /// 觉醒能力触发时，which模型爆炸的持续时间
        /// </summary>
        public float BaoDouDurationTime;
        /// <summary>
        /// 坦克开完火，spg炸弹爆炸和播放对应音效
        /// </summary>
        public float SPGBulletAppearTimeAfterFire;
        /// <summary>
        /// 坦克开完火，非SPG炸弹爆炸和播放对应音效
        /// </summary>
        public float NonSPGBulletAppearTimeAfterFire;
        /// <summary>
        /// BOSS开完火，spg炸弹爆炸和播放对应音效
        /// </summary>
        public float BossSPGBulletAppearTimeAfterFire;

        /// <summary>
        /// SPG炸弹从坦克飞到攻击对象的平滑曲线预制体路径
        /// </summary>
        public string SPGBulletFlyCurvyPrefabResourcePath;

        /// <summary>
        /// 非SPG炸弹从坦克飞到攻击对象的平滑曲线预制体路径
        /// </summary>
        public string NonSPGBulletFlyCurvyPrefabResourcePath;

        /// <summary>
        /// SPG炸弹从坦克飞到攻击对象的持续时间
        /// </summary>
        public float SPGBulletFlyDurationTime;

        /// <summary>
        /// 非SPG炸弹从坦克飞到攻击对象的持续时间
        /// </summary>
        public float NonSPGBulletFlyDurationTime;

        /// <summary>
        /// 炸弹击中目标后持续时间
        /// </summary>
        public float BulletKeepTimeAfterHit;
        /// <summary>
        /// SPG炸弹击中目标后持续时间
        /// </summary>
        public float SPGBulletKeepTimeAfterHit;
        /// <summary>
        /// 战斗中，暴击时的摄像机晃动的预制体路径
        /// </summary>
        public string BaoJiCameraShakeResourcePath;
        /// <summary>
        /// 战斗中，暴击时的摄像机晃动的持续时间
        /// </summary>
        public float BaoJiCameraShakeTime;

        /// <summary>
        /// 每帧执行几行摄像机移动检测数据 0表示全执行
        /// </summary>
        public int CameraMotionExcuteCountPerFrame;

        /// <summary>
        /// 摄像机战斗出生时设置的初始资源的视野大小
        /// </summary>
        public float CameraBornFieldOfView;
        /// <summary>
        /// 非特写表现，坦克是否开火的时间间隔
        /// </summary>
        public float NonTeXieDelayTime;
        
        /// <summary>
        /// 非特写表现，坦克开火间隔时间
        /// </summary>
        public float NonTeXieActionDelayTime;

        /// <summary>
        /// 战斗中boss的模版id
        /// </summary>
        public int BossTemplateId;

        /// <summary>
        /// 世界boss的slgnpcid
        /// </summary>
        public int WorldBossTemplateId;
        /// <summary>
        /// spg炸弹飞行曲线最高点到炮口的距离
        /// </summary>
        public float[] DistanceFromSPGBulletFlyHighestPointToMuzzle;

        public float CombatStartPreBuffPlayTime;

        /// <summary>
        /// Recomputed on every read from CameraBornFieldOfView and the current ScreenDevice, so it
        /// follows screen changes. Nothing is cached.
        /// </summary>
        public float CameraAmendFieldOfView
        {
            get
            {
                // On over-scaled screens the configured field of view is used unchanged.
                if (ManagerMediator.ScreenDevice.IsOverScale)
                {
                    return CameraBornFieldOfView;
                }
                // Widens by ScreenRatioDiff times 10. For example, 40 with a diff of 0.3 gives 43.
                // A negative diff narrows the view.
                return CameraBornFieldOfView + ManagerMediator.ScreenDevice.ScreenRatioDiff * 10f;
            }
        }


        /// <summary>
        /// Serializable so that entries of the CombatTimeScales array can be serialized as nested
        /// data.
        /// </summary>
        [System.Serializable]
        public class CombatTimeScaleData
        {
            public float TimeScale;

            /// <summary>
            /// The icon is stored as its enum name so the serialized form holds text.
            /// SerializeField exposes this private field to serialization.
            /// </summary>
            [SerializeField]
            private string _iconString;

            private SpriteId _icon = TypeUtils.GetEnumInvalid<SpriteId>();

            public string ShowString;

            public int RequiredHumanLevel;

            public int RequiredVipLevel;
            
            /// <summary>
            /// The string field is the source of truth. The getter parses it and the setter writes
            /// the name back, so the two fields stay in step.
            /// </summary>
            public SpriteId Icon
            {
                get
                {
                    // Re-parsed on every read, so the starting value of _icon is never returned.
                    // The invalid SpriteId is passed as the fallback for ToEnum.
                    _icon = StringUtils.ToEnum<SpriteId>(_iconString, TypeUtils.GetEnumInvalid<SpriteId>());
                    return _icon;
                }

                set
                {
                    _icon = value;
                    // Storing the name keeps the next get and the serialized data consistent with
                    // the value just set.
                    _iconString = value.ToString();
                }
            }
        }
    }
}
