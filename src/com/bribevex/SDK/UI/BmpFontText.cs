/*
 * Converts a string into bitmap-font glyph characters: each input character becomes a code point
 * in a 50-wide block picked by fontType, and the joined result is assigned to the inherited
 * Text.text.
 */
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    public class BmpFontText : Text
    {
        public string bmpText
        {
            get { return inputText; }
            set { text = getApplyText(fontType, value); }
        }

        private static string getApplyText(BmpFontType type, string text)
        {
            string result = "";
            for (int i = 0, max = text.Length; i < max; ++i)
            {
                string t = text.Substring(i, 1);
                string c = getStr(getAscii(type, t));
                result += c;
            }

            return result;
        }

        private static readonly string[] s_FontText =
        {
            "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "+", "-",
            "x", "/", ".", "K", "M", "万", "亿"
        };

        private static int getAscii(BmpFontType type, string str)
        {
            int value = str.ToInt();
            // The code point is 200 + 50 × type + offset, where the offset is the ToInt result, or
            // else the character's index in s_FontText. For a type with value 1, "K" (index 15)
            // gives 265. Other characters give -1.
            if (value != -1) return _startId + _idLength * (int) type + value;
            for (int i = 0; i < s_FontText.Length; ++i)
            {
                if (s_FontText[i] == str) return _startId + _idLength * (int) type + i;
            }

            return -1;
        }

        private static string getStr(int ascii)
        {
            // A -1 from getAscii becomes "", so unmapped characters are dropped from the output.
            if (ascii < 1) return "";
            return ((char) ascii).ToString();
        }

        private static int _startId = 200;
        private static int _idLength = 50;
        public BmpFontType fontType;

        public string inputText = "";
    }
}
