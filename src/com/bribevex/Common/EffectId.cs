namespace com.bribevex.Common
{
    /// <summary>
    /// Every value is explicit, so reordering members changes no id. Ids are grouped by
    /// ten-thousands.
    /// </summary>
    public enum EffectId
    {
        /// <summary> 战斗 </summary>
		BattleStartSeparator = 0, 

        Buff_Fire = 1, // 火
		Buff_Smoke = 2, // 烟

        /// <summary> 战斗 特效. </summary>
        Other_AddEnergy = 10000, 

        Other_FullEnergy = 10001,

        Other_BaoDou = 10002,

        Other_TankSelected_Attacker = 10003, 

        Other_TankSelected_MainTarget = 10004, 

        Other_TankSelected_OtherTarget = 10005, 

        HitGroundSmoke_AP = 10006,

        BFX_Other_AddHeal = 10007,

        Other_TankSelected_Boss = 10008,

        BFX_Buff_AddHealth = 10009,

        BFX_Destroy_Death_ShaDai = 10010,

        BFX_Destroy_Hit_ShaDai = 10011,

		/// <summary>
		/// Battle effect ids lie between 0 and this 19999 marker, and the chase block starts at
		/// 20000.
		/// </summary>
		BattleEndSeparator = 19999, 

        /// <summary> 追击特效. </summary>
        ZhuiJi_Hit_AP = 20000, 

        ZhuiJi_Somek_Left = 20001,

        ZhuiJi_Somek_Right = 20002,

        /// <summary> 死亡特效. </summary>
        Death_Public = 30000, 

        /// <summary> 攻防特效. </summary>
        TuanWar_Hit = 30001, 

        TuanWar_Hit_Ap = 30002, 



        /// <summary> 魔晶特效 </summary>
		MJStartSeparator = 40000, 

        MJBuff_Attack = 40001, // 谁使用了攻击buff 作为表现

        MJBuff_Defense = 40002, // 谁使用了防御buff 作为表现

        MJBuff_Energy = 40003, // 谁使用了能量buff 作为表现

        MJBuff_Tactic = 40004, // 谁使用了策略buff 作为表现

        MJBuff_Tactic_All = 40005, // 全局 使用了策略buff 作为表现

        MJDeBuff_Energy = 40006, // 谁使用了能量debuff 作为表现

        /// <summary>
        /// Closes the 40001 to 40006 range opened by MJStartSeparator = 40000. The TJ effects start
        /// past it, at 50000.
        /// </summary>
        MJEndSeparator = 49999,

        TJBuff_Attack = 50000, //扫光表现

        TJBuff_Defense = 50001, //扫光表现
    }
}
