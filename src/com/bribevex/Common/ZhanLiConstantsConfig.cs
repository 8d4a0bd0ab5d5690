/*
 * Holds 31 float factors, the only constants class here made wholly of floats. They are filled
 * from JSON by exact field name, and a missing key leaves 0.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    public class ZhanLiConstantsConfig : JsonData
    {
        /// <summary>
        /// The names group by prefix: TANK_, EQUIP_, XUN_ZHANG_, CHENG_YUAN_, MING_JIANG_,
        /// TU_ZHUANG_, KE_JI_, ZHAN_GONG_ and TE_JI_. Most groups pair a QIANG_HUA field with a
        /// JING_LIAN field.
        /// </summary>
        public float TANK_LEVEL_XI_SHU;
        public float TANK_STAR_XI_SHU;
        public float TANK_GAI_ZAO_LEVEL_XI_SHU;
        public float TANK_GAI_ZAO_TIAN_FU_XI_SHU;
        public float TANK_JI_BAN_XI_SHU;
        public float TANK_ZHUAN_JING_XI_SHU;
        public float EQUIP_QIANG_HUA_LEVEL_XI_SHU;
        public float EQUIP_JING_LIAN_LEVEL_XI_SHU;
        public float EQUIP_QIANG_HUA_DA_SHI_XI_SHU;
        public float EQUIP_JING_LIAN_DA_SHI_XI_SHU;
        public float XUN_ZHANG_QIANG_HUA_LEVEL_XI_SHU;
        public float XUN_ZHANG_JING_LIAN_LEVEL_XI_SHU;
        public float XUN_ZHANG_QIANG_HUA_DA_SHI_XI_SHU;
        public float XUN_ZHANG_JING_LIAN_DA_SHI_XI_SHU;
        public float CHENG_YUAN_QIANG_HUA_LEVEL_XI_SHU;
        public float CHENG_YUAN_JI_NENG_XI_SHU;
        public float CHENG_YUAN_JING_LIAN_LEVEL_XI_SHU;
        public float CHENG_YUAN_TAO_ZHUANG_JIA_CHENG_XI_SHU;
        public float MING_JIANG_QIANG_HUA_LEVEL_XI_SHU;
        public float MING_JIANG_JING_LIAN_LEVEL_XI_SHU;
        /// <summary>
        /// Spelled QANG_HUA, unlike the QIANG_HUA of the neighbouring fields, and the JSON key must
        /// use this exact spelling.
        /// </summary>
        public float TU_ZHUANG_QANG_HUA_LEVEL_XI_SHU;
        public float KE_JI_LEVEL_XI_SHU;
        public float KE_JI_LEVEL_ZHI_SHU_XI_SHU;
        public float ZHAN_GONG_XUN_ZHANG_LEVEL_XI_SHU;
        public float ZHAN_GONG_LEVEL_ZHI_SHU_XI_SHU;
        public float TE_JI_QIANG_HUA_LEVEL_XI_SHU;
        public float TE_JI_JING_LIAN_LEVEL_XI_SHU;
        public float TE_JI_JI_NENG_XI_SHU;
        public float TANK_NEW_STAR_XING_SHU_XI_SHU;
        public float TANK_NEW_STAR_JI_SHU_XI_SHU;
        public float TANK_NEW_STAR_DIAN_SHU_XI_SHU;
    }
}
