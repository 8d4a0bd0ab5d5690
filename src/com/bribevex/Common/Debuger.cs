/*
 * Static null and condition checks that log failures through LogManager. Check returns false on
 * null, while every Assert overload ends in the message overload, which logs and then throws. The
 * int and long overloads treat zero as a failure, and the object overload treats null as one.
 */
using System;
using IFix.Core;

namespace com.bribevex.Common
{
    public class Debuger
    {
        public static bool Check(object obj, string formatStr = null, params object[] args)
        {
            if (null != obj) return true;
            if (String.IsNullOrEmpty(formatStr)) formatStr = "[Check Null] Failed!";
            LogManager.LogError("[!!!]" + formatStr, args);
            return false;
        }

        [IDTag(1)]
        public static void Assert(bool result)
        {
            Assert(result, string.Empty);
        }

        [IDTag(0)]
        public static void Assert(bool result, string msg, params object[] args)
        {
            if (result) return;
            // args are formatted into msg only when msg is non-empty; otherwise the fixed text is
            // used alone.
            var rMsg = string.IsNullOrEmpty(msg)
                ? "Assert Failed! "
                : StringUtils.LinkText("Assert Failed! ", string.Format(msg, args));
            LogManager.LogError(rMsg);
            throw new Exception(rMsg);
        }

        [IDTag(2)]
        public static void Assert(int result)
        {
            Assert(result != 0);
        }

        [IDTag(3)]
        public static void Assert(long result)
        {
            Assert(result != 0);
        }

        [IDTag(4)]
        public static void Assert(object obj)
        {
            Assert(obj != null);
        }
    }
}
