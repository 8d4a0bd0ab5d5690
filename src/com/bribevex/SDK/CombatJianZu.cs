/*
 * Serializable record of one placed building: its 1-based Index, prefab instance ids for the
 * normal and dead states, and start-of-battle Hp; Clone copies all four int fields.
 */
using System;

using UnityEngine;
using com.bribevex.Common;
using com.bribevex.Context;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    //大厅中的摆件
    [Serializable]
    public class CombatJianZu : ICloneable
    {
        //唯一索引, 从1开始
        public int Index;
        //正常情况下的实例化ID
        public int NormalInstanceId;
        //死亡情况下的实例化ID
        public int DeadInstanceId;
        //只有摆放情况下才用到的血量, 即战斗开始情况下建筑物的血量
        public int Hp;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
