// UPK folder pack format (our own; numbers little-endian, as System.IO.BinaryWriter writes them):
//   int32    number of files
//   per file:
//     string   path relative to the target folder, '/' separated (BinaryWriter string: 7-bit length, UTF-8)
//     int64    byte count
//     bytes    the file's content
using System.Collections;
using System.IO;
using System.Text;

namespace com.bribevex.Common
{
    /// <summary>
    /// 把补丁包（解压后的UPK文件）解包到目标目录
    /// </summary>
    public static class UPKFolder
    {
        /// <summary>
        /// Coroutine that extracts each entry of the pack format above into outFolder. It writes
        /// one file per frame and reports bytes consumed against the pack's total length.
        /// </summary>
        public static IEnumerator UnPackFolderAsync(string upkPath, string outFolder, ProgressDelegate progress)
        {
            if (!File.Exists(upkPath))
            {
                LogManager.LogError("UPK file not found: ", upkPath);
                yield break;
            }

            using (var reader = new BinaryReader(File.OpenRead(upkPath), Encoding.UTF8))
            {
                var total = reader.BaseStream.Length;
                var fileCount = reader.ReadInt32();
                var outRoot = Path.GetFullPath(outFolder);
                var buffer = new byte[81920];
                for (var i = 0; i < fileCount; i++)
                {
                    var relativePath = reader.ReadString();
                    var length = reader.ReadInt64();
                    var outPath = Path.GetFullPath(Path.Combine(outRoot, relativePath));
                    // The resolved path must stay under the output root, so entries like "../x" or
                    // rooted paths are refused, as are negative lengths. Extraction stops there,
                    // and earlier files stay on disk.
                    if (!outPath.StartsWith(outRoot + Path.DirectorySeparatorChar) || length < 0)
                    {
                        LogManager.LogError("UPK ", upkPath, " holds an invalid entry: ", relativePath);
                        yield break;
                    }

                    PathUtils.DirectoryCreate(Path.GetDirectoryName(outPath));
                    using (var output = File.Create(outPath))
                    {
                        for (var left = length; left > 0;)
                        {
                            // Reads at most one buffer at a time and never past this entry's
                            // length, so the next entry's header stays aligned.
                            var read = reader.Read(buffer, 0, (int)System.Math.Min(buffer.Length, left));
                            if (read <= 0)
                            {
                                // A truncated pack ends extraction, leaving this file partly
                                // written.
                                LogManager.LogError("UPK ", upkPath, " ends inside ", relativePath);
                                yield break;
                            }

                            output.Write(buffer, 0, read);
                            left -= read;
                        }
                    }

                    if (progress != null)
                    {
                        // Position sits at the end of this entry, so progress reaches total after
                        // the last entry when the pack has no trailing bytes.
                        progress(reader.BaseStream.Position, total);
                    }

                    // Waits one frame after each file, so extraction spreads over fileCount
                    // frames.
                    yield return null;
                }
            }
        }
    }
}
