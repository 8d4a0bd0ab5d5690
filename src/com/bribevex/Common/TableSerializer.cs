/*
 * Reads typed values from a table whose cells hold ushort indices into a shared string list,
 * working through one row at a time. Each row has its own column cursor. CheckRow resets it to
 * zero, and every Parse or SkipField call consumes the cell under the cursor and moves one step
 * right, so callers must read fields in column order. Public Parse overloads return the serializer
 * for chaining and forward to private Set overloads. These resolve the cell text through
 * PreSetCheckEmpty, convert it with StringUtils, and substitute a fixed per-type fallback when the
 * cell is empty or out of range; conversion exceptions are caught and logged with the file name
 * and row id.
 */
using IFix;
using IFix.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    public class TableSerializer : ITableSerializer
    {
        /// <summary>
        /// Rows of cells, where each cell is an index into _stringCashe rather than the text
        /// itself. Row 0 sets the expected column count for every other row.
        /// </summary>
        private readonly List<List<ushort>> _fieldStrings;
        /// <summary>
        /// Shared lookup of cell texts. A cell value of 7 means the text is _stringCashe[7].
        /// </summary>
        private readonly List<String> _stringCashe;
        /// <summary>
        /// One read cursor per row, indexed by lineIndex. Each Set call advances it by exactly one,
        /// so several rows can be parsed independently.
        /// </summary>
        private int[] _currentColumns;
        /// <summary>
        /// Used only to label log messages.
        /// </summary>
        private String _fileName;

        public int RowCount
        {
            get { return (null == _fieldStrings) ? 0 : _fieldStrings.Count; }
        }
        private int ColumnCount
        {
            // The column count comes from row 0 alone. An empty or null table yields 0, which
            // makes every later column check in PreSetCheckEmpty fail.
            get { return (null == _fieldStrings || _fieldStrings.Count <= 0 || null == _fieldStrings[0]) ? 0 : _fieldStrings[0].Count; }
        }

        public TableSerializer(String fileName, List<List<ushort>> tableContent, List<String> stringCashe)
        {
            _fileName = fileName;
            this._fieldStrings = tableContent;
            // Sized from RowCount after _fieldStrings is assigned, so a null table gives an empty
            // cursor array. All cursors start at column 0.
            _currentColumns = new int[this.RowCount];
            _stringCashe = stringCashe;
        }

        /// <summary>
        /// The IDTag numbers pair each typed Parse overload with the Set overload carrying the same
        /// number and type.
        /// </summary>
        [IDTag(0)]
        public ITableSerializer Parse(int lineIndex, ref int value)
        {
            Set(lineIndex, ref value);
            // Returning this allows chained reads. For example, Parse(i, ref a).Parse(i, ref b)
            // fills a from the current column and b from the next one.
            return this;
        }

        [IDTag(1)]
        public ITableSerializer Parse(int lineIndex, ref uint value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        [IDTag(2)]
        public ITableSerializer Parse(int lineIndex, ref bool value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        [IDTag(3)]
        public ITableSerializer Parse(int lineIndex, ref long value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        [IDTag(4)]
        public ITableSerializer Parse(int lineIndex, ref ulong value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        [IDTag(5)]
        public ITableSerializer Parse(int lineIndex, ref float value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        [IDTag(6)]
        public ITableSerializer Parse(int lineIndex, ref string value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        [IDTag(7)]
        public ITableSerializer Parse(int lineIndex, ref string[] value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        [IDTag(8)]
        public ITableSerializer Parse(int lineIndex, ref int[] value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        [IDTag(9)]
        public ITableSerializer Parse(int lineIndex, ref float[] value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        [IDTag(10)]
        public ITableSerializer Parse(int lineIndex, ref Vector2 value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        [IDTag(11)]
        public ITableSerializer Parse(int lineIndex, ref Vector3 value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        [IDTag(12)]
        public ITableSerializer Parse(int lineIndex, ref Vector4 value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        [IDTag(13)]
        public ITableSerializer Parse(int lineIndex, ref Color value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        /// <summary>
        /// Only enum types are converted; any other T receives defualtEnumValue, but the column is
        /// still consumed.
        /// </summary>
        public ITableSerializer Parse<T>(int lineIndex, ref T value, T defualtEnumValue)
        {
            Set<T>(lineIndex, ref value, defualtEnumValue);
            return this;
        }

        public ITableSerializer Parse<T>(int lineIndex, ref T[] value, T defualtEnumValue)
        {
            Set<T>(lineIndex, ref value, defualtEnumValue);
            return this;
        }

        public void SkipField(int lineIndex)
        {
            // Advances past the current cell without reading it, keeping later Parse calls aligned
            // with their columns.
            EndParseColumn(lineIndex);
        }

        public bool CheckRow(int lineIndex)
        {
            // Restarts the row's cursor at column 0 so a row can be read again from the beginning.
            _currentColumns[lineIndex] = 0;
            if (lineIndex < 0 || lineIndex >= _fieldStrings.Count)
            {
                LogManager.LogError("table[", _fileName, "] _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "], max row count[", _fieldStrings.Count, "]");
                return false;
            }
            // A row whose width differs from row 0 is rejected. Its cursor is still advanced once
            // before false is returned.
            if (_fieldStrings[lineIndex].Count != ColumnCount)
            {
                LogManager.LogError("table[", _fileName, "] row[", lineIndex, "], column count[", _fieldStrings[lineIndex].Count, "], max column count[", ColumnCount, "]");
                EndParseColumn(lineIndex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resolves the text of the cell under the row's cursor into subString without moving the
        /// cursor; the calling Set advances it in its finally block. It returns false when the
        /// cursor is beyond the row or ColumnCount, leaving subString untouched, or when the
        /// resolved text is null or empty.
        /// </summary>
        bool PreSetCheckEmpty(int lineIndex, ref String subString)
        {
            if (_currentColumns[lineIndex] < 0 || _currentColumns[lineIndex] >= ColumnCount || _currentColumns[lineIndex] >= _fieldStrings[lineIndex].Count)
            {
                LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), "] line[", lineIndex, "], column[", _currentColumns[lineIndex], "], max column count[", ColumnCount, "]");
                return false;
            }


            // Two lookups are needed here. For a row holding [3, 7] with the cursor at 1, the cell
            // value 7 selects _stringCashe[7].
            subString = _stringCashe[(int)_fieldStrings[lineIndex][_currentColumns[lineIndex]]];
            if (String.IsNullOrEmpty(subString))
            {
                return false;
            }
            return true;
        }


        [IDTag(0)]
        void Set(int lineIndex, ref int value)
        {
            // The try/finally pattern here repeats in every Set below. The finally runs on the
            // early return, after an exception and after success alike, so each call consumes
            // exactly one column.
            try
            {
                String subStr = String.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subStr))
                {
                    // An empty or missing cell reads as -1. If ToInt throws instead, the catch
                    // logs it and value keeps whatever the caller passed in.
                    value = -1;
                    return;
                }

                value = StringUtils.ToInt(subStr);
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        [IDTag(1)]
        void Set(int lineIndex, ref uint value)
        {
            try
            {
                String subStr = String.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subStr))
                {
                    // An empty cell reads as uint.MaxValue (0xFFFFFFFF), not zero.
                    value = 0xFFFFFFFF;
                    return;
                }

                value = StringUtils.ToUInt(subStr);
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        [IDTag(2)]
        void Set(int lineIndex, ref bool value)
        {
            try
            {
                String subStr = String.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subStr))
                {
                    // Unlike the other scalar overloads, an empty bool cell is logged as an error
                    // before falling back to false.
                    LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] string:", subStr);
                    value = false;
                    return;
                }

                value = StringUtils.ToBool(subStr);
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        [IDTag(3)]
        void Set(int lineIndex, ref long value)
        {
            try
            {
                String subStr = String.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subStr))
                {
                    value = 0;
                    return;
                }

                value = StringUtils.ToLong(subStr);
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        [IDTag(4)]
        void Set(int lineIndex, ref ulong value)
        {
            try
            {
                String subStr = String.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subStr))
                {
                    value = 0;
                    return;
                }

                value = StringUtils.ToULong(subStr);
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        [IDTag(5)]
        void Set(int lineIndex, ref float value)
        {
            try
            {
                String subStr = String.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subStr))
                {
                    value = 0.0f;
                    return;
                }

                value = StringUtils.ToFloat(subStr);
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        [IDTag(14)]
        void Set(int lineIndex, ref double value)
        {
            try
            {
                String subStr = String.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subStr))
                {
                    value = 0.0;
                    return;
                }

                // Parsed through ToFloat and widened afterward, so the result carries only single
                // precision. For example, "0.1" gives about 0.100000001, not 0.1.
                value = (double)StringUtils.ToFloat(subStr);
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        [IDTag(6)]
        void Set(int lineIndex, ref String value)
        {
            try
            {
                // Passes value itself as the output, so a non-empty cell is written straight into
                // the caller's string. The fallback below only replaces it with String.Empty when
                // the cell is missing or empty.
                if (!PreSetCheckEmpty(lineIndex, ref value))
                {
                    value = String.Empty;
                }
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        [IDTag(7)]
        void Set(int lineIndex, ref String[] value)
        {
            try
            {
                String subStr = String.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subStr))
                {
                    value = new String[0] { };
                    return;
                }

                // Splits on '|' and keeps empty pieces. For example, "a||b" becomes ["a", "",
                // "b"].
                value = subStr.Split("|".ToCharArray());
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        [IDTag(8)]
        void Set(int lineIndex, ref int[] value)
        {
            try
            {
                String subStr = String.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subStr))
                {
                    value = new int[0] { };
                    return;
                }

                // StringUtils.ToIntArray handles splitting on '|' and converting each element.
                value = StringUtils.ToIntArray(subStr, "|");
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        [IDTag(9)]
        void Set(int lineIndex, ref float[] value)
        {
            try
            {
                String subStr = String.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subStr))
                {
                    value = new float[0] { };
                    return;
                }

                // For example, "1.5|2" gives [1.5, 2]. An empty piece, as in "1||2", is logged and
                // still passed to ToFloat, so the outcome for that element depends on ToFloat.
                String[] result = subStr.Split("|".ToCharArray());
                value = new float[result.Length];
                for (int i = 0; i < result.Length; ++i)
                {
                    if (String.IsNullOrEmpty(result[i]))
                    {
                        LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), " has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "]");
                    }
                    value[i] = StringUtils.ToFloat(result[i]);
                }
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        [IDTag(10)]
        void Set(int lineIndex, ref Vector2 value)
        {
            try
            {
                String subStr = String.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subStr))
                {
                    value = Vector2.zero;
                    return;
                }

                String[] result = subStr.Split("|".ToCharArray());
                // A cell must split into exactly two parts. For example, "1|2|3" logs an error and
                // yields Vector2.zero.
                if (2 != result.Length)
                {
                    LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), " is not a Vector2 in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex] + "]");
                    value = Vector2.zero;
                }
                else
                {
                    value = new Vector2(StringUtils.ToFloat(result[0]), StringUtils.ToFloat(result[1]));
                }
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        [IDTag(11)]
        void Set(int lineIndex, ref Vector3 value)
        {
            try
            {
                String subStr = String.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subStr))
                {
                    value = Vector3.zero;
                    return;
                }

                String[] result = subStr.Split("|".ToCharArray());
                // A cell must split into exactly three parts. Any other count logs an error and
                // yields Vector3.zero.
                if (3 != result.Length)
                {
                    LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), " is not a Vector3 in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex] + "]");
                    value = Vector3.zero;
                }
                else
                {
                    value = new Vector3(StringUtils.ToFloat(result[0]), StringUtils.ToFloat(result[1]), StringUtils.ToFloat(result[2]));
                }
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        [IDTag(12)]
        void Set(int lineIndex, ref Vector4 value)
        {
            try
            {
                String subStr = String.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subStr))
                {
                    value = Vector4.zero;
                    return;
                }

                String[] result = subStr.Split("|".ToCharArray());
                // A cell must split into exactly four parts. Any other count logs an error and
                // yields Vector4.zero.
                if (4 != result.Length)
                {
                    LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), " is not a Vector4 in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex] + "]");
                    value = Vector4.zero;
                }
                else
                {
                    value = new Vector4(StringUtils.ToFloat(result[0]), StringUtils.ToFloat(result[1]), StringUtils.ToFloat(result[2]), StringUtils.ToFloat(result[3]));
                }
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// Has no finally of its own because the inner Set(Vector3) call consumes the column.
        /// Adding an EndParseColumn here would skip a column.
        /// </summary>
        [IDTag(13)]
        void Set(int lineIndex, ref Color value)
        {
            try
            {
                // The cell is read as three 0–255 channel values.
                Vector3 temp = Vector3.one;
                Set(lineIndex, ref temp);
                // Scales 0–255 values to 0–1. For example, "255|128|0" gives r=1, g≈0.502, b=0. An
                // empty cell gives black.
                temp *= (1.0f / 255.0f);
                value.r = temp.x;
                value.g = temp.y;
                // Alpha is never assigned, so the caller's existing alpha is kept.
                value.b = temp.z;
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
        }

        void Set<T>(int lineIndex, ref T value, T defualtEnumValue)
        {
            try
            {
                // The default is assigned first so that every early return, and any exception
                // thrown before conversion, leaves value at defualtEnumValue.
                value = defualtEnumValue;
                if (!typeof(T).IsEnum)
                {
                    return;
                }

                String subStr = String.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subStr))
                {
                    return;
                }

                // Text that StringUtils.ToEnum cannot match resolves through its own
                // defualtEnumValue argument.
                value = StringUtils.ToEnum<T>(subStr, defualtEnumValue);
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        void Set<T>(int lineIndex, ref T[] value, T defualtEnumValue)
        {
            try
            {
                String subStr = String.Empty;
                // The empty-cell check runs before the enum check, so an empty cell yields an
                // empty array for any T. A non-empty cell with a non-enum T leaves value as the
                // caller passed it.
                if (!PreSetCheckEmpty(lineIndex, ref subStr))
                {
                    value = new T[0] { };
                    return;
                }

                if (!typeof(T).IsEnum)
                {
                    return;
                }

                String[] result = subStr.Split("|".ToCharArray());
                value = new T[result.Length];
                for (int i = 0; i < result.Length; ++i)
                {
                    // Each element starts at the default, so an empty piece such as the middle one
                    // in "A||B" is logged and stays defualtEnumValue.
                    value[i] = defualtEnumValue;
                    if (String.IsNullOrEmpty(result[i]))
                    {
                        LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), " has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "]");
                        continue;
                    }
                    value[i] = StringUtils.ToEnum<T>(result[i], defualtEnumValue);
                }
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }


        /// <summary>
        /// This is the only place cursors move forward. It has no bound, so the cursor can pass the
        /// last column, and later reads on that row then fail the range check in PreSetCheckEmpty.
        /// </summary>
        void EndParseColumn(int lineIndex)
        {
            _currentColumns[lineIndex]++;
        }


        /// <summary>
        /// Produces the row id used in log messages by parsing the row's first cell as an int,
        /// whatever the cursor position. A row index outside the table gives -1.
        /// </summary>
        int GetRowId(int lineIndex)
        {
            if (null == _fieldStrings || lineIndex < 0 || lineIndex >= RowCount)
            {
                return -1;
            }
            return StringUtils.ToInt(_stringCashe[_fieldStrings[lineIndex][0]]);
        }
    }
}
