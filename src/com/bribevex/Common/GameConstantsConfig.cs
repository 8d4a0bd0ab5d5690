/*
 * Registered in ConfigManager as "game_constants". ReInit parses the pack entry of that name into
 * this class and binds it to ConfigManager.GameConstantsConfig.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    public class GameConstantsConfig : JsonData
    {
        /// <summary>
        /// The initializers set 10 rows and 8 columns in code; values in the JSON replace them.
        /// </summary>
        public int CellRowMaxCount = 10;
        public int CellColumnMaxCount = 8;
        public int CellLength;

        public int ComboRowFloor;

        public int CellMaxCount;
        public int PartsMaxCount;
        public int CellLengthOfSide;
        public int CellInterval;
        public int GeneralGetGoldParameter;
        public int WatchVideoGetGoldParameter;

        public int MaxTiLiCount;

        public int LookVideoGetTiLiCount;

        public int EveryoneTiLiRecoverTime;

        public int MaxTimesTurntableEveryDay;

        public int DefaultRefreshPartsTimes;

        public int ResurgenceTimes;
        public int ActorEveryLevelChiJiCount;

        public string ActorLevelGoldCount;

        public int DisRowAdv;

        /// <summary>
        /// JsonUtility does not read properties. This one passes ActorLevelGoldCount and "|" to
        /// StringUtils.ToIntArray on every access, since nothing caches the result.
        /// </summary>
        public int[] ActorLevelGolds => StringUtils.ToIntArray(ActorLevelGoldCount, "|");
    }
}
