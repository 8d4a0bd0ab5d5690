// Stand-in for the LZMA SDK's SevenZip.ICodeProgress and SevenZip.Compression.LZMA.Encoder/Decoder (own code handing on to SharpCompress's LZMA; not the SDK's code).
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip
{
    public interface ICodeProgress
    {
        void SetProgress(long inSize, long outSize);
    }
}

namespace SevenZip.Compression.LZMA
{
    // Raw LZMA streams without end marker, as the SDK's Encoder writes by default (lc 3, lp 0, pb 2, 4 MiB dictionary).
    public class Encoder
    {
        private const int DictionarySize = 1 << 22;
        private const int NumFastBytes = 32;
        private const int ChunkSize = 1 << 16;

        /// <summary>
        /// This always writes the same 5 bytes: 93 = (pb 2 × 5 + lp 0) × 9 + lc 3, then the 4 MiB
        /// dictionary size, low byte first. The SDK's Encoder writes whatever SetCoderProperties
        /// chose, and this stub has no SetCoderProperties.
        /// </summary>
        public void WriteCoderProperties(Stream outStream)
        {
            var properties = new byte[5];
            properties[0] = (2 * 5 + 0) * 9 + 3;
            for (int i = 0; i < 4; i++)
            {
                properties[1 + i] = (byte)(DictionarySize >> (8 * i));
            }
            outStream.Write(properties, 0, properties.Length);
        }

        // Encodes the input from its position to its end; inSize and outSize are hints, as in the SDK.
        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            var counter = new CountingStream(outStream, null);
            var buffer = new byte[ChunkSize];
            long read = 0;
            using (var lzma = new LzmaStream(new LzmaEncoderProperties(false, DictionarySize, NumFastBytes), false, counter))
            {
                int n;
                while ((n = inStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    lzma.Write(buffer, 0, n);
                    read += n;
                    progress?.SetProgress(read, counter.Count);
                }
            }
            progress?.SetProgress(read, counter.Count);
        }
    }

    public class Decoder
    {
        private readonly SharpCompress.Compressors.LZMA.Decoder _decoder = new SharpCompress.Compressors.LZMA.Decoder();

        public void SetDecoderProperties(byte[] properties)
        {
            _decoder.SetDecoderProperties(properties);
        }

        // Decodes outSize bytes; inSize is not used, as in the SDK.
        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            long inStart = inStream.CanSeek ? inStream.Position : 0;
            Func<long> consumed = () => inStream.CanSeek ? inStream.Position - inStart : inSize;
            var counter = new CountingStream(outStream, written => progress?.SetProgress(consumed(), written));
            if (outSize == 0)
            {
                // An empty stream is the range coder's 5 flush bytes, which SharpCompress will not decode to nothing.
                inStream.ReadExactly(new byte[5]);
            }
            else
            {
                _decoder.Code(inStream, counter, inSize, outSize, null);
            }
            progress?.SetProgress(consumed(), counter.Count);
        }
    }

    // Passes writes on, counts them and tells the count; never closes the stream it wraps.
    internal sealed class CountingStream : Stream
    {
        private readonly Stream _inner;
        private readonly Action<long> _written;

        public CountingStream(Stream inner, Action<long> written)
        {
            _inner = inner;
            _written = written;
        }

        public long Count { get; private set; }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => Count;

        public override long Position
        {
            get => Count;
            set => throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _inner.Write(buffer, offset, count);
            Count += count;
            _written?.Invoke(Count);
        }

        public override void WriteByte(byte value)
        {
            _inner.WriteByte(value);
            Count++;
            _written?.Invoke(Count);
        }

        public override void Flush()
        {
            _inner.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
