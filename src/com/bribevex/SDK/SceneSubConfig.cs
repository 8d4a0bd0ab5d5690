/*
 * Scene sub-configuration holding two serialized two-dimensional containers, one of ints for
 * instances and one of PointData for points. It also declares enums that name point and prefab
 * categories for the scene kinds listed in SceneConfigType.
 */
using System;
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    [Serializable]
    public class SceneSubConfig
    {
        [SerializeField]
        public IntSerializable2DArray Instances = new IntSerializable2DArray();
        [SerializeField]
        public PointDataSerializable2DArray Points = new PointDataSerializable2DArray();

        /// <summary>
        /// Unity serializes enum fields as their integer values, which follow declaration order
        /// from zero. Reordering or inserting members in any of these enums therefore changes the
        /// meaning of data already saved.
        /// </summary>
        public enum CombatPointType
        {
            BattleTankStand,
            BattleNonTankStand,
            BattlePointHit_HE_Hit
        }

        public enum CombatPrefabType
        {
            BattleEntranceCurvy,
            BattleBigEntranceCurvy,
            BattleBigEntranceLimit
        }

        public enum HallPointType
        {
            Camera,
            Tank
        }

        public enum HallPrefabType
        {
            ZhuanJingTank,
            Effect,
            DrawCardTank
        }

        public enum JiaoFeiPointType
        {
            Building,
            TankEnd,
            BossEnd,
            CameraEnd
        }

        public enum JiaoFeiPrefabType
        {
            BossEntranceCurvy
        }

        public enum LoginPointType
        {
            Camera,
            Tank
        }

        public enum LoginPrefabType
        {
            ZhuanJingTank,
            Effect
        }

        public enum PublicPrefabType
        {
            All,
            Terrain,
            Camera
        }

        /// <summary>
        /// Public through JiaoFei map to 0 through 5 in declaration order.
        /// </summary>
        public enum SceneConfigType
        {
            Public,
            Login,
            Hall,
            BattleAttacker,
            BattleDefender,
            JiaoFei
        }
    }
}
