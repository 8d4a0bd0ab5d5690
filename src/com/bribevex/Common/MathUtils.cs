/*
 * Static numeric helpers for a Unity project: sentinel and unit constants, bit access, tolerance
 * comparisons, random picks built on UnityEngine.Random, saturating addition, zero-guarded
 * division, clamping, rounding and degree-based trigonometry. Most are extension methods that
 * build on one another: the float divide and IsBetweenTwo use IsEqual, each SafeAdd uses its
 * overflow check, the int clamp widens to the long clamp, and vector rounding rounds each
 * component as a float. Nothing is stored between calls; apart from the random helpers and the ref
 * bit setter, every member is a constant or a pure function.
 */
namespace com.bribevex.Common
{
    using System;
    using UnityEngine;

    public static class MathUtils
    {
        public const short ShortInvalid = -1;
        public const int IntOne = 1;
        public const int IntInvalid = -1;
        public const int IntMaxValue = int.MaxValue;
        public const int IntZero = 0;
        public const int IntTen = 10;
        public const long IntThousand = (long)1000;
        public const uint UIntInvalid = uint.MaxValue;
        public const uint UIntZero = 0;
        public const long LongInvalid = -1L;
        public const long LongZero = 0L;
        public const ulong ULongInvalid = ulong.MaxValue;
        public const ulong ULongZero = 0;
        public const float FloatOne = 1.0f;
        public const float FloatMinusOne = -1.0f;
        public const float FloatInvalid = -1f;
        public const float FloatZero = 0f;
        public const float FloatHalf = 0.5f;
        public const float FloatOnePercent = 0.01f;
        public const float FloatOneQianPercent = 0.001f;
        public const float FloatOneWanPercent = 0.0001f;
        public const double DoubleInvalid = -1.0f;
        public const double DoubleZero = 0f;
        public const int True = 1;
        public const int False = 0;
        
        public const long BytesPerKb = 1024;
        public const long KbPerMb = 1024;
        public const long BytesPerMb = 1048576; // 1024 ^ 2
        /// <summary>
        /// Multiply by these factors to convert downward units into larger ones, e.g. 2048 bytes *
        /// KbPerByte = 2 KB.
        /// </summary>
        public const float KbPerByte = 1 / 1024f; // byte to kb
        public const float MbPerKb = 1 / 1024f; // kb to mb
        public const float MbPerByte = 1 / 1048576f; // byte to mb
        
        public const float CircleDegree = 360f;
        public const float HalfCircleDegree = 180f;

        /// <summary>
        /// mask is a bit position, not a mask: for src 6 (binary 110) and mask 1 the result is 1;
        /// mask 0 gives 0.
        /// </summary>
        public static int GetIntSomeBit(int src, int mask)
        {
            return (src >> mask) & 1;
        }
        
        /// <summary>
        /// Changes the caller's variable through ref and also returns the new value; e.g. src 4
        /// with mask 0 and flag true becomes 5.
        /// </summary>
        public static int SetIntSomeBit(ref int src, int mask, bool flag)
        {
            return flag ? (src |= (1 << mask)) : (src &= ~(1 << mask));
        }

        [IFix.Core.IDTag(1)]
        public static bool IsEqual(this double sdouble, double ddouble)
        {
            // The tolerance is Mathf.Epsilon, the smallest positive float, so this is close to
            // exact equality rather than a loose comparison.
            return (sdouble - ddouble) <= Mathf.Epsilon && (sdouble - ddouble) >= -Mathf.Epsilon;
        }

        [IFix.Core.IDTag(0)]
        public static bool IsEqual(this float sfloat, float dfloat)
        {
            return (sfloat - dfloat) <= Mathf.Epsilon && (sfloat - dfloat) >= -Mathf.Epsilon;
        }

        public static bool IntToBool(this int value)
        {
            // Only exactly 1 maps to true; 2 or -1 give false.
            return value == IntOne;
        }

        public static int BoolToInt(this bool value)
        {
            return value ? IntOne : IntZero;
        }

        public static float StringToFloat(this string value)
        {
            // Parses with the current culture's format; a null string gives 0, and text that is
            // not a number throws FormatException.
            return Convert.ToSingle(value);
        }

        [IFix.Core.IDTag(0)]
        public static float Random(float min, float max)
        {
            // Float Range includes both ends.
            return UnityEngine.Random.Range(min, max);
        }
        
        [IFix.Core.IDTag(1)]
        public static int Random(int min, int max)
        {
            // Int Range excludes max, so callers pass Count or Length directly as the upper bound.
            return UnityEngine.Random.Range(min, max);
        }

        public static T Random<T>(System.Collections.Generic.List<T> values)
        {
            if (values == null || values.Count <= 0)
            {
                return default;
            }
            return values[Random(0, values.Count)];
        }
        
        public static System.Collections.Generic.List<T> Random<T>(System.Collections.Generic.List<T> values, int count)
        {
            if (values == null || count <= 0 || values.Count <= 0 || values.Count < count)
            {
                // In these cases the caller's own list comes back, not a copy, including when
                // count exceeds the list size.
                return values;
            }

            System.Collections.Generic.List<T> variables = new System.Collections.Generic.List<T>();
            // Works on a copy so the removals below never touch the caller's list; removing each
            // pick guarantees no element is chosen twice, and count equal to the size yields a
            // shuffled copy.
            values = new System.Collections.Generic.List<T>(values);
            while (variables.Count < count)
            {
                int index = Random(0, values.Count);
                variables.Add(values[index]);
                values.RemoveAt(index);
            }

            return variables;
        }

        public static T Random<T>(params T[] values)
        {
            if (values == null || values.Length == 0)
            {
                return default;
            }
            return values[Random(0, values.Length)];
        }
        
        [IFix.Core.IDTag(2)]
        public static float Random(Vector2[] ranges)
        {
            if (ranges == null || ranges.Length == 0)
            {
                return 0f;
            }

            // First picks one range with equal chance, then a value inside it, so a narrow range
            // is chosen as often as a wide one.
            int index = Random(0, ranges.Length);
            return Random(ranges[index].x, ranges[index].y);
        }

        public static bool IsShortAddOverflow(this short a, short b)
        {
            // Summing in int cannot overflow, so the check against the short limits is exact.
            int result = a + b;
            return result > short.MaxValue || result < short.MinValue;
        }
        
        public static short SafeAddShort(this short a, short b)
        {
            // Any out-of-range sum, above or below, returns short.MaxValue.
            return a.IsShortAddOverflow(b) ? short.MaxValue : (short)(a + b);
        }
        
        public static bool IsIntAddOverflow(this int a, int b)
        {
            int result = a + b;
            // Overflow only happens when both operands share a sign and the wrapped result has the
            // other sign; e.g. int.MaxValue + 1 wraps to int.MinValue, so a^b >= 0 and a^result <
            // 0 gives true.
            return ((a ^ b) >= 0) & ((a ^ result) < 0);
        }
        
        public static int SafeAddInt(this int a, int b)
        {
            // On overflow in either direction the result is int.MaxValue.
            return a.IsIntAddOverflow(b) ? IntMaxValue : a + b;
        }

        public static bool IsLongAddOverflow(this long a, long b)
        {
            long result = a + b;
            return ((a ^ b) >= 0L) & ((a ^ result) < 0L);
        }
        
        public static long SafeAddLong(this long a, long b)
        {
            return a.IsLongAddOverflow(b) ? long.MaxValue : a + b;
        }

        public static int SafeDivideInt(this int numerator, int denominator)
        {
            // A zero denominator yields 0 instead of throwing; integer division truncates toward
            // zero, so -7 / 2 gives -3.
            return denominator != 0 ? numerator / denominator : 0;
        }

        public static long SafeDivideLong(this long numerator, long denominator)
        {
            return denominator != 0 ? numerator / denominator : 0;
        }

        public static float SafeDivideFloat(this float numerator, float denominator)
        {
            return denominator.IsEqual(0f) ? 0f : numerator / denominator;
        }

        public static double SafeDivideDouble(this double numerator, double denominator)
        {
            // The double denominator is tested against zero with the float epsilon tolerance from
            // IsEqual.
            return denominator.IsEqual(0f) ? 0f : numerator / denominator;
        }

        [IFix.Core.IDTag(0)]
        public static float MinMax(this float value, float left, float right)
        {
            float min, max;
            // The bounds may come in either order; e.g. 15f.MinMax(10, 0) sorts them to 0..10 and
            // returns 10.
            if (left < right)
            {
                min = left;
                max = right;
            }
            else
            {
                min = right;
                max = left;
            }
            return Math.Min(Math.Max(value, min), max);
        }

        [IFix.Core.IDTag(1)]
        public static long MinMax(this long value, long left, long right)
        {
            long min, max;
            if (left < right)
            {
                min = left;
                max = right;
            }
            else
            {
                min = right;
                max = left;
            }

            if (value < min)
            {
                value = min;
            }

            if (value > max)
            {
                value = max;
            }

            return value;
        }

        [IFix.Core.IDTag(2)]
        public static int MinMax(this int value, int left, int right)
        {
            // Widening to long keeps the comparison in one place; the result lies between the int
            // bounds, so the cast back cannot lose data.
            return (int)MinMax((long)value, (long)left, (long)right);
        }

        [IFix.Core.IDTag(0)]
        public static float HoldPrecision(this float value, int precision)
        {
            // The float is widened to double and Math.Round uses round-half-to-even by default;
            // precision outside 0..15 throws ArgumentOutOfRangeException.
            return ((float)Math.Round(value, precision));
        }

        [IFix.Core.IDTag(1)]
        public static Vector2 HoldPrecision(this Vector2 value, int precision)
        {
            return new Vector2(value.x.HoldPrecision(precision), value.y.HoldPrecision(precision));
        }

        [IFix.Core.IDTag(2)]
        public static Vector3 HoldPrecision(this Vector3 value, int precision)
        {
            return new Vector3(value.x.HoldPrecision(precision), value.y.HoldPrecision(precision), value.z.HoldPrecision(precision));
        }

        [IFix.Core.IDTag(3)]
        public static Vector4 HoldPrecision(this Vector4 value, int precision)
        {
            return new Vector4(value.x.HoldPrecision(precision), value.y.HoldPrecision(precision), value.z.HoldPrecision(precision), value.w.HoldPrecision(precision));
        }

        /// <summary>
        /// 判断浮点数是否在某一区间（左闭右闭）
        /// </summary>
        public static bool IsBetweenTwo(this float value, float leftValue, float rightValue)
        {
            if (value.IsEqual(leftValue) || value.IsEqual(rightValue))
            {
                return true;
            }
            // The XOR is true only when value is above exactly one bound, so reversed bounds also
            // work: 5 between 0 and 10 gives true ^ false = true, while 15 gives true ^ true =
            // false.
            return ((value - leftValue) > 0) ^ ((value - rightValue) > 0);
        }
        
        public static bool IsOdd(int n)
        {
            // In two's complement negative odd numbers also have the low bit set, so IsOdd(-3) is
            // true.
            return Convert.ToBoolean(n & 1);
        }

        public static float Sin(this float value, float angle)
        {
            // angle is in degrees and value scales the result, e.g. 2f.Sin(30) is about 1.
            double radian = (angle * Math.PI) / 180.0f;
            return (float)(value * Math.Sin(radian));
        }
        
        public static float Cos(this float value, float angle)
        {
            double radian = (angle * Math.PI) / 180.0f;
            return (float)(value * Math.Cos(radian));
        }

        public static double AngleOfPoint(this Vector2 startPos, Vector2 endPos)
        {
            // Result is in degrees in the range -180 to 180, measured counterclockwise from the
            // positive x axis; from (0,0) to (0,1) it gives 90.
            return Math.Atan2(endPos.y - startPos.y, endPos.x - startPos.x) * 180 / Math.PI;
        }
    }
}
