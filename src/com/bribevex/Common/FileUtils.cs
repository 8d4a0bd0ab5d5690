/*
 * Wraps System.IO.File calls and creates a missing parent folder before writing, moving or
 * copying. When the source of a move or copy is missing, it logs an error and returns instead of
 * throwing. Deleting a missing file does nothing.
 */
using System.IO;

namespace com.bribevex.Common
{
    /// <summary>
    /// 文件操作：写入前自动创建目录，移动/复制会覆盖目标
    /// </summary>
    public static class FileUtils
    {
        public static string ReadAllText(string path)
        {
            // Returns null rather than throwing when the file is absent; the caller must check
            // before using the text.
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        public static void WriteAllText(string path, string contents)
        {
            CreateDirectoryOf(path);
            File.WriteAllText(path, contents);
        }

        public static void WriteAllLines(string path, string[] contents)
        {
            CreateDirectoryOf(path);
            File.WriteAllLines(path, contents);
        }

        public static void FileMove(string sourceFileName, string destFileName)
        {
            if (!File.Exists(sourceFileName))
            {
                LogManager.LogError("FileMove: no file ", sourceFileName);
                return;
            }
            CreateDirectoryOf(destFileName);
            // The overwrite argument replaces an existing destination file instead of failing on
            // it.
            File.Move(sourceFileName, destFileName, true);
        }

        public static void FileCopy(string sourceFileName, string destFileName)
        {
            if (!File.Exists(sourceFileName))
            {
                LogManager.LogError("FileCopy: no file ", sourceFileName);
                return;
            }
            CreateDirectoryOf(destFileName);
            File.Copy(sourceFileName, destFileName, true);
        }

        public static void FileDelete(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Path.GetDirectoryName gives an empty string for a bare name such as "a.txt" and null for
        /// a null path, so no folder is created. A bare name is then written relative to the
        /// current directory.
        /// </summary>
        private static void CreateDirectoryOf(string path)
        {
            var directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory))
            {
                PathUtils.DirectoryCreate(directory);
            }
        }
    }
}
