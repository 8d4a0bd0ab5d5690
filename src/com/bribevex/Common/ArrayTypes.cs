/*
 * Element and array types for list-valued table columns. Each element maps one field through the
 * table serializer and reports whether its parsed value counts as present. StringDataArray
 * compares the strings it has parsed against a plain string array.
 */
using System;

namespace com.bribevex.Common
{
    public class IntDataArrayElement : ITableDataArrayElement
    {
        public int Param;

        /// <summary>
        /// Reads a single field at the serializer's current position for this line.
        /// </summary>
        public void MapData(ITableSerializer s, int lineIndex)
        {
            s.Parse(lineIndex, ref Param);
        }

        public void SkipField(ITableSerializer s, int lineIndex)
        {
            s.SkipField(lineIndex);
        }

        public bool Valid
        {
            // -1 marks an absent integer, so a parsed 0 still counts as valid.
            get { return -1 != Param; }
        }
    }

    public class StringDataArray : TableDataArray<StringDataArrayElement>
    {
        public StringDataArray(int maxCount) : base(maxCount)
        {
        }

        /// <summary>
        /// Returns true only when the lengths match and every pair is equal under ordinal,
        /// case-sensitive comparison. With Count zero the loop never runs, so a null values is
        /// accepted and true is returned.
        /// </summary>
        public bool IsEqual(string[] values)
        {
            if (Count > 0)
            {
                if (values == null || Count != values.Length)
                {
                    return false;
                }
            }

            for (int i = Count - 1; i >= 0; i--)
            {
                if (String.Compare(Elements[i].Param, values[i], StringComparison.Ordinal) != 0)
                {
                    return false;
                }
            }

            return true;
        }
    }

    public class StringDataArrayElement : ITableDataArrayElement
    {
        public string Param;

        public void MapData(ITableSerializer s, int lineIndex)
        {
            s.Parse(lineIndex, ref Param);
        }

        public void SkipField(ITableSerializer s, int lineIndex)
        {
            s.SkipField(lineIndex);
        }

        public bool Valid
        {
            // Null and empty strings both count as absent.
            get { return !String.IsNullOrEmpty(Param); }
        }
    }
}
