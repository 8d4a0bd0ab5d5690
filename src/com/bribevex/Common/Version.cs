/*
 * Reads the app version and turns dotted version names into integers that can be compared.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 应用版本号："1.2.3" 形式的版本名与可比较的数字版本
    /// </summary>
    public static class Version
    {
        private const int VersionPartCount = 4;

        public static string GetAndroidAppVersion()
        {
            return Application.version;
        }

        /// <summary>
        /// 版本名转数字：取前四段，每段占两位十进制，如 "1.2.3" -> 1020300；为空时取本应用版本
        /// </summary>
        public static int GetVersionNum(string version = null)
        {
            if (string.IsNullOrEmpty(version))
            {
                version = GetAndroidAppVersion() ?? string.Empty;
            }
            var parts = version.Trim().Split('.');
            var result = 0;
            for (int i = 0; i < VersionPartCount; i++)
            {
                // Each of four parts takes two decimal digits: "1.2.3" gives 1, 102, 10203, then
                // 1020300. Extra parts are ignored, missing parts count as 0, and a part above 99
                // spills into the part before it.
                result = result * 100 + (i < parts.Length ? StringUtils.ToInt(parts[i]) : 0);
            }
            return result;
        }
    }
}
