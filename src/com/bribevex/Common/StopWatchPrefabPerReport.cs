/*
 * Holds one UI prefab's timing and atlas figures and renders them as a CSV row whose columns
 * follow GetFileHead's order.
 */
using System.Collections.Generic;

namespace com.bribevex.Common
{
    /// <summary>
    /// 一个UI预设的打开耗时(毫秒)与图集统计
    /// </summary>
    public class StopWatchPrefabPerReport
    {
        public bool IsFull;

        public long CreateUIviewTime;

        public long UiInjectTime;

        public long InstiateTime;

        public long InitAfterShowTime;

        public string GameObjectName;

        public List<string> AtliasNameList;

        public int AtlasCount;

        public static string GetFileHead()
        {
            return "GameObjectName,CreateUIviewTime,UiInjectTime,InstiateTime,InitAfterShowTime,AtlasCount,AtlasNames";
        }

        public string GetFileContent()
        {
            // Atlas names are joined with '+' so they stay in one CSV column; a null list writes
            // an empty column.
            var atlasNames = null != AtliasNameList ? string.Join("+", AtliasNameList) : string.Empty;
            return StringUtils.LinkText(GameObjectName, ",", CreateUIviewTime, ",", UiInjectTime, ",", InstiateTime, ",", InitAfterShowTime, ",", AtlasCount, ",", atlasNames);
        }
    }
}
