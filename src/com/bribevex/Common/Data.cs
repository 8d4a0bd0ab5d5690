/*
 * Reads repeated, fixed-width groups of columns from a table row into typed element lists.
 * TableDataArray pulls up to a maximum number of groups from the serializer, and each element
 * parses its own columns and reports whether it is valid. The element types here cover drop
 * entries, pairs of ints, and times of day with or without a week day. Skipping must consume the
 * same columns that parsing would, so the serializer stays aligned with the row's later fields.
 */
using System;
using System.Collections.Generic;
using IFix;

namespace com.bribevex.Common
{
    /// <summary>
    /// _maxCount is the number of column groups the field occupies in the row, not the number of
    /// stored elements.
    /// </summary>
    public class TableDataArray<T> : ICloneable where T : class, ITableDataArrayElement, new()
    {
        private int _maxCount;
        public List<T> Elements = new List<T>();
        /// <summary>
        /// This scratch instance is reused after an invalid parse and replaced only once it is
        /// added to Elements, so stored elements are never overwritten.
        /// </summary>
        private T _mapElement = new T();

        public TableDataArray(int maxCount)
        {
            _maxCount = maxCount;
        }

        protected TableDataArray(List<T> elements)
        {
            Elements.AddRange(elements);
            // When the array is built from a list, its column width equals the list's count.
            _maxCount = Elements.Count;
        }

        public virtual void MapData(ITableSerializer s, int lineIndex, bool isStopAfterInvalid = true)
        {
            // i is incremented in the loop test, so the body runs with i from 1 to _maxCount and i
            // counts the groups read so far, including the current one.
            for (var i = 0; i++ < _maxCount;)
            {
                try
                {
                    _mapElement.MapData(s, lineIndex);

                    if (!_mapElement.Valid)
                    {
                        if (isStopAfterInvalid)
                        {
                            // This skips the groups after the invalid one. For example, with
                            // _maxCount 5 and the second group invalid, i is 2 and j runs from 2
                            // to 4, so groups 3 to 5 are skipped.
                            for (var j = i; j < _maxCount; ++j)
                            {
                                _mapElement.SkipField(s, lineIndex);
                            }

                            return;
                        }

                        // When not stopping, invalid groups are dropped and reading goes on, so
                        // valid groups after a gap are still collected.
                        continue;
                    }

                    Elements.Add(_mapElement);

                    _mapElement = new T();
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                    return;
                }
            }
        }

        public void SkipField(ITableSerializer s, int lineIndex)
        {
            for (var i = 0; i < _maxCount; ++i)
            {
                s.SkipField(lineIndex);
            }
        }

        public int Count => Elements.Count;

        /// <summary>
        /// An out-of-range index returns null instead of throwing.
        /// </summary>
        public T this[int index] => index < 0 || index >= Elements.Count ? null : Elements[index];

        public object Clone()
        {
            // The copy gets its own list and scratch element, but the element objects themselves
            // are shared with the original.
            var clone = (TableDataArray<T>)MemberwiseClone();
            clone._mapElement = new T();
            clone.Elements = new List<T>(Elements);
            return clone;
        }

        /// <summary>
        /// Appends the other array's elements, widens the column count by its width and returns
        /// this; the argument itself is left unchanged.
        /// </summary>
        public TableDataArray<T> AddRangle(TableDataArray<T> tableDataArray)
        {
            _maxCount += tableDataArray._maxCount;
            Elements.AddRange(tableDataArray.Elements);
            return this;
        }

        /// <summary>
        /// Empties the array and sets a new width so the instance can be reused.
        /// </summary>
        public void Clear(int maxCount)
        {
            _maxCount = maxCount;
            Elements.Clear();
        }
    }

    public class TableTemplateDropData : ITableDataArrayElement
    {
        public int MatterId;
        public int Prob;

        public void MapData(ITableSerializer s, int lineIndex)
        {
            s.Parse(lineIndex, ref MatterId);
            s.Parse(lineIndex, ref Prob);
        }

        /// <summary>
        /// A MatterId of -1 marks an unused drop group.
        /// </summary>
        public bool Valid => -1 != MatterId;

        public void SkipField(ITableSerializer s, int lineIndex)
        {
            s.SkipField(lineIndex);
            s.SkipField(lineIndex);
        }
    }

    public class TimeSpanOfDayArray : TableDataArray<TimeSpanOfDayArrayElement>
    {
        public TimeSpanOfDayArray(int maxCount) : base(maxCount)
        {
        }

        public TimeSpanOfDayArray(List<TimeSpanOfDayArrayElement> elements) : base(elements)
        {
        }
    }

    public class TimeSpanOfDayArrayElement : ITableDataArrayElement
    {
        public string TimeStr;
        public TimeSpan TimeSpan;

        public void MapData(ITableSerializer s, int lineIndex)
        {
            // The reset matters because the scratch element is reused, so a value left from an
            // earlier row cannot make an empty cell look valid.
            TimeStr = string.Empty;
            s.Parse(lineIndex, ref TimeStr);

            if (string.IsNullOrEmpty(TimeStr))
            {
                Valid = false;
                return;
            }

            Valid = true;
            // For example, "08:30" gives 8 hours 30 minutes; a malformed string throws, and the
            // array's MapData logs the exception and stops reading.
            TimeSpan = TimeSpan.Parse(TimeStr);
        }

        public void SkipField(ITableSerializer s, int lineIndex)
        {
            s.SkipField(lineIndex);
        }

        public bool Valid { set; get; }
    }

    public class TwoIntDataArrayElement : ITableDataArrayElement
    {
        public int First;
        public int Second;

        public void MapData(ITableSerializer s, int lineIndex)
        {
            s.Parse(lineIndex, ref First);
            s.Parse(lineIndex, ref Second);
        }

        public void SkipField(ITableSerializer s, int lineIndex)
        {
            s.SkipField(lineIndex);
            s.SkipField(lineIndex);
        }

        /// <summary>
        /// A -1 in either column makes the pair invalid.
        /// </summary>
        public bool Valid => -1 != First && -1 != Second;
    }

    public class WeekTimeSpanOfDayArray : TableDataArray<WeekTimeSpanOfDayArrayElement>
    {
        public WeekTimeSpanOfDayArray(int maxCount) : base(maxCount)
        {
        }

        /// <summary>
        /// Plain time-of-day entries become week entries with IsWeek false and WeekDay left at 0.
        /// The width is taken from the source's element count.
        /// </summary>
        public WeekTimeSpanOfDayArray(TimeSpanOfDayArray timeSpanOfDayArray) : base(timeSpanOfDayArray.Count)
        {
            foreach (TimeSpanOfDayArrayElement element in timeSpanOfDayArray.Elements)
            {
                Elements.Add(
                    new WeekTimeSpanOfDayArrayElement()
                    {
                        IsWeek = false,
                        TimeSpan = element.TimeSpan
                    }
                );
            }
        }
    }

    public class WeekTimeSpanOfDayArrayElement : ITableDataArrayElement
    {
        public bool IsWeek;
        public int WeekDay;
        public TimeSpan TimeSpan;

        public void MapData(ITableSerializer s, int lineIndex)
        {
            // IsWeek is set even when the element turns out invalid. The week day column is read
            // before the time, which matches the two columns skipped.
            IsWeek = true;
            var time = string.Empty;
            s.Parse(lineIndex, ref WeekDay);
            s.Parse(lineIndex, ref time);
            if (string.IsNullOrEmpty(time))
            {
                Valid = false;
                return;
            }

            Valid = true;
            TimeSpan = TimeSpan.Parse(time);
        }

        public void SkipField(ITableSerializer s, int lineIndex)
        {
            s.SkipField(lineIndex);
            s.SkipField(lineIndex);
        }

        public bool Valid { set; get; }
    }
}
