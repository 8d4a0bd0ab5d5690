/*
 * Static helpers that build, parse and format strings. The numeric parsers use the invariant
 * culture and return a default instead of throwing. The UI helpers produce Unity rich-text colors,
 * Color values and estimated text widths.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace com.bribevex.Common
{
    public static class StringUtils
    {
        /// <summary>
        /// Matches any &lt;...&gt; tag, so rich-text markup is removed before width is measured.
        /// </summary>
        private static readonly Regex RichTextTag = new Regex("<[^>]*>");

        public static string LinkText(params object[] contents)
        {
            if (null == contents)
            {
                return string.Empty;
            }
            var builder = new StringBuilder();
            foreach (var content in contents)
            {
                // Append(object) writes nothing for null, so null parts vanish from the result.
                builder.Append(content);
            }
            return builder.ToString();
        }

        public static int ToInt(this string value)
        {
            int result;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            // Falls back to float parsing and truncates, so "3.7" gives 3. Text that is neither
            // gives -1, unlike the other parsers, which return 0.
            return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? (int)number : -1;
        }

        public static uint ToUInt(string value)
        {
            uint result;
            return uint.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public static long ToLong(string value)
        {
            long result;
            return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public static ulong ToULong(string value)
        {
            ulong result;
            return ulong.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public static float ToFloat(string value)
        {
            float result;
            return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0f;
        }

        public static bool ToBool(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            value = value.Trim();
            bool result;
            // bool.TryParse ignores case. Other text goes through ToInt, so "1" is true, "0" is
            // false, and unparsable text such as "abc" yields -1 and so true.
            if (bool.TryParse(value, out result))
            {
                return result;
            }
            return ToInt(value) != 0;
        }

        public static int[] ToIntArray(string value, string separator)
        {
            if (string.IsNullOrEmpty(value))
            {
                return new int[0];
            }
            // Empty pieces are dropped but blank ones are not: "1,,2" gives [1,2], while "1, ,2"
            // gives [1,-1,2].
            var parts = value.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries);
            var result = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                result[i] = ToInt(parts[i].Trim());
            }
            return result;
        }

        /// <summary>
        /// 字符串转枚举（名字或数值），失败返回默认值
        /// </summary>
        public static T ToEnum<T>(this string value, T defaultValue)
        {
            if (string.IsNullOrEmpty(value) || !typeof(T).IsEnum)
            {
                return defaultValue;
            }
            object result;
            // Names match case-insensitively, and a numeric string is accepted even when no member
            // has that value.
            return Enum.TryParse(typeof(T), value.Trim(), true, out result) ? (T)result : defaultValue;
        }

        public static string FormatUIString(string format, params object[] param)
        {
            // Without arguments the text is returned unformatted, so literal braces pass through.
            // Bad placeholders are logged, and the raw text is returned.
            if (string.IsNullOrEmpty(format) || null == param || param.Length == 0)
            {
                return format;
            }
            try
            {
                return string.Format(format, param);
            }
            catch (FormatException e)
            {
                LogManager.LogError("FormatUIString ", format, " ", e.Message);
                return format;
            }
        }

        public static string FormatColor(string text, string color)
        {
            return LinkText("<color=", color, ">", text, "</color>");
        }

        /// <summary>
        /// "RRGGBB" / "#RRGGBBAA" 转颜色
        /// </summary>
        public static Color HexToColor(string hex)
        {
            if (string.IsNullOrEmpty(hex))
            {
                return Color.white;
            }
            // HexNumber parsing rejects a leading '#', so it is trimmed first.
            hex = hex.Trim().TrimStart('#');
            uint rgba;
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgba))
            {
                LogManager.LogError("HexToColor invalid color ", hex);
                return Color.white;
            }
            if (hex.Length == 6)
            {
                // Six digits get full alpha appended: "#FF8000" becomes 0xFF8000FF, that is red 1,
                // green 128/255, blue 0 and alpha 1.
                rgba = (rgba << 8) | 0xFF;
            }
            return new Color(((rgba >> 24) & 0xFF) / 255f, ((rgba >> 16) & 0xFF) / 255f, ((rgba >> 8) & 0xFF) / 255f, (rgba & 0xFF) / 255f);
        }

        public static string GetMD5(string value)
        {
            // Null is passed on as an empty string.
            return SDK.RedPacket.RedPacketManager.GetMd5Sign(value ?? string.Empty);
        }

        /// <summary>
        /// 去掉第一个分隔符及其之前的部分，如 "Tank_Idle" -> "Idle"
        /// </summary>
        public static string GetSplitStringExceptFirst(string value, char separator)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            var index = value.IndexOf(separator);
            return index < 0 ? value : value.Substring(index + 1);
        }

        /// <summary>
        /// 计算文字显示宽度（像素）。黑体等宽：全角字符占一个字号宽，半角占一半；富文本标签不计
        /// </summary>
        public static void GetStrWight(string text, string fontResourcePath, int fontSize, Action<int> callback)
        {
            var width = 0f;
            foreach (var c in RichTextTag.Replace(text ?? string.Empty, string.Empty))
            {
                if (c == '\n' || c == '\r')
                {
                    continue;
                }
                // Characters above 0xFF count a full font size and others half, so "Ab中" at size
                // 20 measures 10+10+20 = 40. Line breaks count nothing.
                width += c > 0xFF ? fontSize : fontSize * 0.5f;
            }
            if (null != callback)
            {
                // Called synchronously with the width rounded up to a whole pixel.
                callback(Mathf.CeilToInt(width));
            }
        }
    }
}
