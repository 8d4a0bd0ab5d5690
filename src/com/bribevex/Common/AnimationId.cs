namespace com.bribevex.Common
{
    /// <summary>
    /// Only Stand is pinned to 0. The rest count up by one in declaration order, so Walk is 1 and
    /// Attack_ZhuiJi is 16. Inserting a member shifts every later value.
    /// </summary>
    public enum AnimationId
    {
        /// <summary> 站立(网上一般叫待机,应该没人站着睡觉吧). </summary>
        Stand = 0,

        /// <summary> 行走. </summary>
        Walk, 

        /// <summary> 攻击. </summary>
        Attack, 

        /// <summary> 攻击. </summary>
        Attack_CloseUp, 

        /// <summary> 技能攻击. </summary>
        Attack_Skill, 


        /// <summary> 受伤1. </summary>
        Hit_1, 

        /// <summary> 受伤2. </summary>
        Hit_2, 

        /// <summary> 死亡（弱）. </summary>
        DeathWeak, 

        /// <summary> 死亡（强）. </summary>
        DeathStrong, 

        /// <summary> 获得能量. </summary>
        AddEnergy, 

        /// <summary> 停止. </summary>
        Stop,

        /// <summary> 调头. </summary>
        Turn,

        /// <summary> 西游宝箱抽卡. </summary>
        ChouKa_XiYou,

        /// <summary> 战士宝箱抽卡. </summary>
        ChouKa_ZhanShi,

        /// <summary> 死亡站立. </summary>
        DeathStand,

        /// <summary> 追击. </summary>
        Walk_ZhuiJi,

        /// <summary> 追击攻击. </summary>
        Attack_ZhuiJi,
	}
}
