/*
 * Holds one effect's name, prefab count and total particle count. It formats them either as a
 * comma-separated row in GetFileHead's column order or as a readable log line.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 一种特效在当前帧的数量与粒子数统计
    /// </summary>
    public class EffectPerformanceReport
    {
        public string Name;

        public int PrefabCount;

        public int TotalParticleCount;

        public static string GetFileHead()
        {
            return "Name,PrefabCount,TotalParticleCount";
        }

        public string GetFileContent()
        {
            return StringUtils.LinkText(Name, ",", PrefabCount, ",", TotalParticleCount);
        }

        public string GetLog()
        {
            return StringUtils.LinkText("特效:", Name, " 数量:", PrefabCount, " 粒子数:", TotalParticleCount);
        }
    }
}
