// Config pack format (plain UTF-8 text, one record a line, "\r\n" or "\n"):
//   line 1              number of configs
//   per config:
//     name line         the config name, e.g. "client" (the key of ConfigManager.s_ConfigDefines)
//     json line         the config as JSON written on one line
// UnpackHead reads the count; each UnPackSingleConfig call then hands back the next name and JSON.
using System.IO;
using System.Text;

namespace DataPacker
{
    public class ConfigUnPacker
    {
        private readonly string[] _lines;
        private int _lineIndex;
        private int _configCount = -1;
        private int _unpackedCount;

        public ConfigUnPacker(Stream stream)
        {
            using (var reader = new StreamReader(stream, new UTF8Encoding(false), true))
            {
                _lines = reader.ReadToEnd().Replace("\r\n", "\n").Split('\n');
            }
        }

        public ConfigUnPacker(byte[] bytes) : this(new MemoryStream(bytes))
        {
        }

        public void UnpackHead()
        {
            _lineIndex = 0;
            _unpackedCount = 0;
            var head = ReadLine();
            if (!int.TryParse(head.Trim(), out _configCount) || _configCount < 0)
            {
                throw new InvalidDataException("config pack line 1: not a count: \"" + head + "\"");
            }
        }

        public bool UnPackSingleConfig(ref string name, ref string json)
        {
            if (_configCount < 0)
            {
                UnpackHead();
            }

            if (_unpackedCount >= _configCount)
            {
                return false;
            }

            name = ReadLine().Trim();
            json = ReadLine();
            ++_unpackedCount;
            return true;
        }

        private string ReadLine()
        {
            if (_lineIndex >= _lines.Length)
            {
                throw new InvalidDataException("config pack line " + (_lineIndex + 1) + ": unexpected end of config pack");
            }

            return _lines[_lineIndex++];
        }
    }
}
