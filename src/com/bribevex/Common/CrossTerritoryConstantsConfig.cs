/*
 * Int and float settings filled from JSON by exact field name, like the other constants classes;
 * keys absent from the JSON leave 0. ConfigManager's type map does not register this class, so
 * lookups by type return null.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    public class CrossTerritoryConstantsConfig : JsonData
    {
        /// <summary>
        /// These three use lower-camel names, unlike the upper-case fields below. Since matching is
        /// by exact name, their JSON keys must use the same casing.
        /// </summary>
        public int capturePoint;
        public int capturePeriod;
        public int controlPoint;
        public int HALL_MAX_ENDURANCE;
        public int TEAM_MAX_ENDURANCE;
        public int SPACE_INITIAL_LEVEL;
        public int SPACE_LEVEL_LIMIT;
        public int ACTIVITY_PERIOD;
        public int SETTLE_TIME_UNIT;
        public int SETTLE_TASK_PERIOD;
        public int INGURED_TANK_COST_ZHAN_GONG;
        /// <summary>
        /// The name has two underscores before ZHAN_GONG, and the JSON key must match that spelling
        /// exactly.
        /// </summary>
        public int DAMAGE_TANK_COST__ZHAN_GONG;
        public int INGURED_TANK_REPAIR_TIME;
        public int DAMAGE_TANK_REPAIR_TIME;
        public int TANK_REPAIR_TIME_COST;
        public int ZHAN_GONG_DAILY_RECEIVE_NUM;
        public int BATTLE_WIN_LOSE_CONDITION_ID;
        public int PIRATE_WIN_LOSE_CONDITION_ID;
        public int BATTLE_PERIOD;
        public int MARCH_COST_ENERGY_NUMBER;
        public int MARCH_WITHDRAW_COST_ZHAN_GONG;
        public int ONE_ENERGY_CONVERT_EXP;
        public int TEAM_INGURED_GAIN_EXP_MODULUS_1;
        public int TEAM_INGURED_GAIN_EXP_MODULUS_2;
        /// <summary>
        /// Float, while its _2 partner and the other TEAM_ fields are int, so only this factor can
        /// hold a fraction.
        /// </summary>
        public float TEAM_CURE_COST_ZHAN_GONG_MODULUS_1;
        public int TEAM_CURE_COST_ZHAN_GONG_MODULUS_2;
        public int TEAM_CURE_COST_TIME_MODULUS_1;
        public int TEAM_CURE_COST_TIME_MODULUS_2;
        public int TEAM_CURE_MIN_INTERVAL_TIME;
        public int PIRATE_RANDOM_PERIOD;
        public int FARM_SETTLE_PERIOD;
        public int FARM_PIRATE_THINK_PERIOD;
        public int FARM_PIRATE_RATE;
        public int FARM_COLLECT_PERIOD;
        public int NPC_RECOVER_POINT;
        public int ATTACK_CITY_MIN_ARMY_NUM;
        public int ATTACK_CITY_DEFENDERS_MULTIPLE;
        public int PRODUCE_REGION_ADDITION;
        public int PRODUCE_REGION_BASE_COUNT;
        public int FARM_AVOID_PERIOD;
        public int FARM_PROTECTED_PERIOD;
        public int FARM_AVOID_PERIOD_COST_ZHAN_GONG;
        public int FARM_COST_ENERGY_NUMBER;
        public int MASS_SEARCH_COST_ZHAN_GONG;
        public int FARM_AVOID_DAMAGE_RATE;
        public int FARM_MAX_OCCUPY_NUM;
    }
}
