// Table pack format (plain UTF-8 text, one record a line, "\r\n" or "\n"):
//   line 1              number of tables
//   per table:
//     name line         the table name, e.g. "audio" (the key of TableLoader.s_TableDefines)
//     count line        row count and column count, tab-separated, e.g. "3\t8"
//     row lines         one line a row, its cells tab-separated; every row is a data row and
//                       column 0 is the row id; an empty cell means "no value"; row 0's cell
//                       count is the reference (TableSerializer skips a row with another count)
// Inside a cell "\t", "\n" and "\\" stand for a tab, a line break and a backslash.
// The reader keeps each distinct cell string once in StringCache; a table's content is its rows,
// each row a list of indices into StringCache.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DataPacker
{
    public class TableUnPacker
    {
        private readonly string[] _lines;
        private readonly Dictionary<string, UInt16> _stringIndices = new Dictionary<string, UInt16>();

        public int TableCount { get; private set; }

        public List<string> TableNames { get; } = new List<string>();

        public List<List<List<UInt16>>> TableContents { get; } = new List<List<List<UInt16>>>();

        public List<string> StringCache { get; } = new List<string>();

        public TableUnPacker(Stream stream)
        {
            using (var reader = new StreamReader(stream, new UTF8Encoding(false), true))
            {
                _lines = reader.ReadToEnd().Replace("\r\n", "\n").Split('\n');
            }
        }

        public TableUnPacker(byte[] bytes) : this(new MemoryStream(bytes))
        {
        }

        public void UnpackAll()
        {
            if (TableNames.Count > 0)
            {
                return;
            }

            var lineIndex = 0;
            var tableCount = ReadInt(ref lineIndex, ReadLine(ref lineIndex));
            for (var table = 0; table < tableCount; ++table)
            {
                var name = ReadLine(ref lineIndex).Trim();
                var counts = ReadLine(ref lineIndex).Split('\t');
                var rowCount = ReadInt(ref lineIndex, counts[0]);
                var columnCount = ReadInt(ref lineIndex, counts.Length > 1 ? counts[1] : string.Empty);
                var rows = new List<List<UInt16>>(rowCount);
                for (var row = 0; row < rowCount; ++row)
                {
                    // A row with another cell count is kept as it is: TableSerializer.CheckRow refuses it.
                    var cells = ReadLine(ref lineIndex).Split('\t');
                    var indices = new List<UInt16>(cells.Length);
                    foreach (var cell in cells)
                    {
                        indices.Add(Intern(Unescape(cell)));
                    }

                    rows.Add(indices);
                }

                TableNames.Add(name);
                TableContents.Add(rows);
            }

            TableCount = TableNames.Count;
        }

        private string ReadLine(ref int lineIndex)
        {
            if (lineIndex >= _lines.Length)
            {
                throw Error(lineIndex, "unexpected end of table pack");
            }

            return _lines[lineIndex++];
        }

        private static int ReadInt(ref int lineIndex, string text)
        {
            int value;
            if (!int.TryParse(text.Trim(), out value) || value < 0)
            {
                throw Error(lineIndex, "not a count: \"" + text + "\"");
            }

            return value;
        }

        private UInt16 Intern(string text)
        {
            UInt16 index;
            if (!_stringIndices.TryGetValue(text, out index))
            {
                if (StringCache.Count > UInt16.MaxValue)
                {
                    throw new InvalidDataException("table pack holds more than 65536 distinct strings");
                }

                index = (UInt16)StringCache.Count;
                StringCache.Add(text);
                _stringIndices.Add(text, index);
            }

            return index;
        }

        private static string Unescape(string cell)
        {
            if (cell.IndexOf('\\') < 0)
            {
                return cell;
            }

            var builder = new StringBuilder(cell.Length);
            for (var i = 0; i < cell.Length; ++i)
            {
                var c = cell[i];
                if (c == '\\' && i + 1 < cell.Length)
                {
                    var next = cell[i + 1];
                    if (next == 't' || next == 'n' || next == '\\')
                    {
                        builder.Append(next == 't' ? '\t' : next == 'n' ? '\n' : '\\');
                        ++i;
                        continue;
                    }
                }

                builder.Append(c);
            }

            return builder.ToString();
        }

        private static InvalidDataException Error(int lineIndex, string message)
        {
            return new InvalidDataException("table pack line " + lineIndex + ": " + message);
        }
    }
}
