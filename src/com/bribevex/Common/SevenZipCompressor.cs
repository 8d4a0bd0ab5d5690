/*
 * Compresses a file, or the files of a directory, with LZMA, and decompresses single files. Output
 * always goes first into a new GUID-named file under the temporary cache path and is moved to the
 * destination only after coding completes. A file's layout is 5 property bytes, an optional ASCII
 * extra field, the original length as 8 bytes, then the LZMA stream. DecompressFileLZMA must be
 * told the extra field's byte count so it can skip those bytes. If an IOException occurs during
 * coding, the partial temp file is closed and deleted before the exception propagates.
 */
using System;
using System.IO;
using SevenZip.Compression.LZMA;
using UnityEngine;

namespace com.bribevex.Common
{
    public static class SevenZipCompressor
    {
        /// <summary>
        /// 此字段作用于添加模块（bundle，byte[], string）用于模块校验。
        /// </summary>
        private const string BundleAdditionalField = "tank-2018";

        /// <summary>
        /// 7z压缩参数字段长度
        /// </summary>
        private const int PropertiesFieldLength = 5;

        /// <summary>
        /// 7z压缩编码后文件字节流长度字段
        /// </summary>
        private const int FileLengthFieldLength = 8;


        /// <summary>
        /// Read once at type initialisation; every temp file is created directly in this folder.
        /// </summary>
        private static readonly string s_TempPath = Application.temporaryCachePath;

        /// <summary>
        /// 通过提供一个文件路径和要保存的路径,压缩文件并保存到指定位置
        /// </summary>
        /// <param name="inFile"></param>
        /// <param name="outFile"></param>
        public static void CompressFileLZMA(string inFile, string outFile, string additionalField = null)
        {
            try
            {
                // A missing input returns silently without creating or touching outFile.
                if (!File.Exists(inFile))
                    return;

                Encoder compressEncoder = new Encoder();
                using (FileStream fileStream = new FileStream(inFile, FileMode.Open))
                {
                    using (FileStream outFileStream = GetTempFile())
                    {
                        string outFilePath = outFileStream.Name;
                        try
                        {
                            compressEncoder.WriteCoderProperties(outFileStream);
                            // The extra field sits between the properties and the length, with no
                            // length prefix of its own. For example, a 4-character ASCII field
                            // adds 4 bytes, so the stored length starts at offset 9 and the LZMA
                            // data at 5 + 4 + 8 = 17.
                            if (!string.IsNullOrEmpty(additionalField))
                            {
                                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(additionalField);
                                outFileStream.Write(bytes, 0, bytes.Length);
                            }

                            //将源数据长度64位写入到压缩后文件,这样可以简单的判断压缩文件的完整性
                            outFileStream.Write(BitConverter.GetBytes(fileStream.Length), 0, 8);
                            compressEncoder.Code(fileStream, outFileStream, fileStream.Length, -1, null);

                            outFileStream.Flush();
                            outFileStream.Close();
                            fileStream.Close();
                            // The move runs after both streams are closed, so the temp file is no
                            // longer held open when it is moved.
                            FileUtils.FileMove(outFilePath, outFile);
                        }
                        catch (IOException e)
                        {
                            // Cleanup here runs only for IOException; the exception is rethrown
                            // after the temp file is deleted.
                            outFileStream.Flush();
                            outFileStream.Close();
                            File.Delete(outFilePath);
                            throw e;
                        }
                    }
                }
            }
            catch (IOException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="inFile"></param>
        /// <param name="outFile"></param>
        public static void DecompressFileLZMA(string inFile, string outFile, int additionalFieldSize = 0,
            string additionalField = null)
        {
            try
            {
                Decoder compressDecoder = new Decoder();
                using (FileStream inFileStream = new FileStream(inFile, FileMode.Open))
                {
                    using (FileStream outFileStream = GetTempFile())
                    {
                        string outFilePath = outFileStream.Name;
                        try
                        {
                            byte[] properties = new byte[PropertiesFieldLength];
                            inFileStream.Read(properties, 0, PropertiesFieldLength); //read the decoding properties
                            // additionalFieldSize must equal the byte count written at
                            // compression, or the length and the data are read from the wrong
                            // offsets. The field's bytes are decoded into additionalField only
                            // when the caller passed none.
                            if (additionalFieldSize > 0)
                            {
                                //附加字段长度
                                var bytes = new byte[additionalFieldSize];
                                inFileStream.Read(bytes, 0, additionalFieldSize);
                                if (additionalField == null)
                                {
                                    additionalField = System.Text.Encoding.ASCII.GetString(bytes);
                                }
                            }


                            byte[] fileLengthBytes = new byte[FileLengthFieldLength];
                            inFileStream.Read(fileLengthBytes, 0, FileLengthFieldLength); //read in the decompress file length
                            // The length is read in machine byte order, matching how the compress
                            // methods wrote it.
                            long length = BitConverter.ToInt64(fileLengthBytes, 0);

                            compressDecoder.SetDecoderProperties(properties);
                            // The stored original length tells the decoder how many bytes to
                            // produce.
                            compressDecoder.Code(inFileStream, outFileStream, inFileStream.Length, length, null);
                            outFileStream.Flush();
                            outFileStream.Close();
                            inFileStream.Close();
                            FileUtils.FileMove(outFilePath, outFile);
                        }
                        catch (IOException e)
                        {
                            outFileStream.Flush();
                            outFileStream.Close();
                            File.Delete(outFilePath);
                            throw e;
                        }
                    }
                }
            }
            catch (IOException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 将文件夹按照压缩后写入到文件的顺序，存储一定长度的字节数据，分包存储长度为文件的原始大小
        /// </summary>
        /// <param name="inPath">此处指定文件夹路径</param>
        /// <param name="outFile"></param>
        public static void CompressDirectoryLZMA(string inPath, string outFile)
        {
            try
            {
                // A missing directory returns without writing outFile.
                if (!Directory.Exists(inPath))
                    return;


                // Writes one property header shared by all entries. Then, for each top-level file
                // that has data, in the order Directory.GetFiles returns them, it writes an 8-byte
                // length and that file's own LZMA stream. Subdirectories and empty files are
                // skipped, and no names are stored, so entries can only be told apart by their
                // position.
                Encoder compressEncoder = new Encoder();
                FileStream outFileStream = GetTempFile();
                string outFilePath = outFileStream.Name;
                try
                {
                    compressEncoder.WriteCoderProperties(outFileStream);
                    string[] files = Directory.GetFiles(inPath);
                    foreach (var file in files)
                    {
                        FileStream fileStream = new FileStream(file, FileMode.Open);
                        try
                        {
                            if (fileStream.Length > 0)
                            {
                                outFileStream.Write(BitConverter.GetBytes(fileStream.Length), 0, 8);
                                compressEncoder.Code(fileStream, outFileStream, fileStream.Length, -1, null);
                            }

                            fileStream.Close();
                        }
                        catch (IOException e)
                        {
                            fileStream.Close();
                            throw e;
                        }
                    }

                    outFileStream.Flush();
                    outFileStream.Close();
                    FileUtils.FileMove(outFilePath, outFile);
                }
                catch (IOException e)
                {
                    outFileStream.Flush();
                    outFileStream.Close();
                    File.Delete(outFilePath);
                    throw e;
                }
            }
            catch (IOException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Creates an empty, GUID-named file under s_TempPath and returns it open for writing; the
        /// caller owns the stream and must close it.
        /// </summary>
        private static FileStream GetTempFile()
        {
            string s = Guid.NewGuid().ToString();
            s = Path.Combine(s_TempPath, s);
            return new FileInfo(s).Create();
        }
    }
}
