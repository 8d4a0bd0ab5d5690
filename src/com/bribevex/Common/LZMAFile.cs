/*
 * Compresses and decompresses single files with the LZMA coder, writing the coder properties and
 * the original length ahead of the data. The synchronous entry points wrap the paths and an
 * optional progress callback in a FileChangeInfo and call the private workers directly. The async
 * versions run the same workers on a background thread. From a coroutine they poll that thread
 * once per frame and pass the latest progress to the caller on the coroutine's thread. A failure
 * on the worker thread is logged there and rethrown from the coroutine once the thread has ended.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using SevenZip.Compression.LZMA;

namespace com.bribevex.Common
{
    /// <summary>
    /// Adapts a ProgressDelegate to the SDK's ICodeProgress so the coder can report bytes read and
    /// bytes written.
    /// </summary>
    public class CodeProgress : SevenZip.ICodeProgress
    {
        public readonly ProgressDelegate ProgressDelegate;
        
        public CodeProgress(ProgressDelegate del)
        {
            ProgressDelegate = del;
        }
        
        public void SetProgress(long inSize, long outSize)
        {
            ProgressDelegate(inSize,outSize);
        }
    }
    /// <summary>
    /// Bundles the arguments into one object, since Thread.Start passes a single parameter to the
    /// worker.
    /// </summary>
    public class FileChangeInfo
    {
        public string InPath;
        public string OutPath;
        public ProgressDelegate ProgressDelegate;
    }
    public class LZMAFile
    {
        public static IEnumerator CompressAsync(string inpath,string outpath,ProgressDelegate progress)
        {
            long tempProcessSize = 0;
            long tempSize = 0;
            Exception error = null;
            // The worker stores any exception in error rather than letting it escape the thread,
            // so the coroutine can rethrow it after the thread ends.
            Thread thread = new Thread(o =>
            {
                try { Compress(o); }
                catch (Exception e) { error = e; }
            });
            // The coder writes progress into these locals on the worker thread, and the coroutine
            // reads them each frame, so the reported values can trail the coder by up to a frame.
            ProgressDelegate tempDelegate = (processSize, size) =>
            {
                tempProcessSize = processSize;
                tempSize = size;
            };
            FileChangeInfo info = new FileChangeInfo()
            {
                InPath = inpath,
                OutPath = outpath,
                ProgressDelegate = tempDelegate
            };
            thread.Start(info);
            while (thread.IsAlive)
            {
                // The coroutine yields before reporting, so progress is sent only after a frame
                // has passed. If the thread finishes before the first check, the caller's progress
                // callback is never invoked.
                yield return null;
                progress?.Invoke(tempProcessSize,tempSize);
            }
            if (error != null)
            {
                throw error;
            }
        }

        [IFix.Core.IDTag(1)]
        public static void Compress(string inpath,string outpath,ProgressDelegate progress)
        {
            Compress(new FileChangeInfo()
            {
                InPath = inpath,
                OutPath = outpath,
                ProgressDelegate = progress
            });
        }
        /// <summary>
        /// Same threading and error pattern as CompressAsync, running the decompress worker
        /// instead.
        /// </summary>
        public static IEnumerator DeCompressAsync(string inpath,string outpath,ProgressDelegate progress)
        {
            long tempProcessSize = 0;
            long tempSize = 0;
            Exception error = null;
            Thread thread = new Thread(o =>
            {
                try { DeCompress(o); }
                catch (Exception e) { error = e; }
            });
            ProgressDelegate tempDelegate = (processSize, size) =>
            {
                tempProcessSize = processSize;
                tempSize = size;
            };
            FileChangeInfo info = new FileChangeInfo()
            {
                InPath = inpath,
                OutPath = outpath,
                ProgressDelegate = tempDelegate
            };
            thread.Start(info);
            while (thread.IsAlive)
            {
                yield return null;
                progress?.Invoke(tempProcessSize,tempSize);
            }
            if (error != null)
            {
                throw error;
            }
        }

        [IFix.Core.IDTag(1)]
        public static void DeCompress(string inpath,string outpath,ProgressDelegate progress)
        {
            DeCompress(new FileChangeInfo()
            {
                InPath = inpath,
                OutPath = outpath,
                ProgressDelegate = progress
            });
        }

        /// <summary>
        /// Output layout: 5 property bytes from WriteCoderProperties, then the input length as 8
        /// bytes in machine byte order, then the LZMA stream. DeCompress reads the same fields in
        /// the same order. The output directory is created first.
        /// </summary>
        [IFix.Core.IDTag(0)]
        private static void Compress(object obj)
        {
            FileChangeInfo info = (FileChangeInfo) obj;
            string inPath = info.InPath;
            string outPath = info.OutPath;
            CodeProgress progress = null;
            if (info.ProgressDelegate != null)
            {
                progress = new CodeProgress(info.ProgressDelegate);
            }
            try
            {
                PathUtils.DirectoryCreate(Path.GetDirectoryName(outPath),true);
                Encoder encoder = new Encoder();
                FileStream fileIn = new FileStream(inPath, FileMode.Open);//待压缩文件流
                FileStream fileOut = new FileStream(outPath, FileMode.Create);//压缩输出文件哦流
                encoder.WriteCoderProperties(fileOut);//将压缩参数写入输出文件流
                fileOut.Write(BitConverter.GetBytes(fileIn.Length), 0, 8);//将原文件大小写入文件
                encoder.Code(fileIn, fileOut, fileIn.Length, -1, progress);//压缩
                fileOut.Flush();
                fileOut.Close();
                fileIn.Close();
            }
            catch (Exception e)
            {
                // The exception is logged on the worker thread, then rethrown so the async
                // wrapper's catch can hand it to the coroutine.
                LogManager.LogException(e);
                throw;
            }
        }

        [IFix.Core.IDTag(0)]
        private static void DeCompress(object obj)
        {
            FileChangeInfo info = (FileChangeInfo) obj;
            string inPath = info.InPath;
            string outPath = info.OutPath;
            CodeProgress progress = null;
            if (info.ProgressDelegate != null)
            {
                progress = new CodeProgress(info.ProgressDelegate);
            }
            try
            {
                PathUtils.DirectoryCreate(Path.GetDirectoryName(outPath),true);
                Decoder decoder = new Decoder();
                FileStream fileIn = new FileStream(inPath, FileMode.Open);
                FileStream fileOut = new FileStream(outPath, FileMode.Create);
                byte[] properties = new byte[5];
                fileIn.Read(properties, 0, properties.Length);//读取压缩参数

                byte[] LengthByte = new byte[8];
                fileIn.Read(LengthByte, 0, LengthByte.Length);//读取压缩文件前8位，原长度
                // The length is read in machine byte order, matching how Compress wrote it, and
                // the decoder uses it to know how many bytes to produce.
                long orilen = BitConverter.ToInt64(LengthByte, 0);

                decoder.SetDecoderProperties(properties);//解压
                decoder.Code(fileIn, fileOut, fileIn.Length, orilen, progress);
                fileOut.Flush();
                fileOut.Close();
                fileIn.Close();
            }
            catch (Exception e)
            {
                LogManager.LogException(e);
                throw;
            }
        }

       
    }
}
