/*
 * Loads text resources in one of two ways: through the shell's loader, either synchronously or as
 * a coroutine, or from any file path. Each outcome goes to a callback as a success flag plus the
 * data, and null data always comes with false.
 */
using System;
using System.IO;

namespace com.bribevex.Common
{
    /// <summary>
    /// 文本资源加载：Resources 下的 TextAsset（经壳子的 RTextAssetLoader），或任意路径的文件
    /// </summary>
    public class RTextAssetLoader
    {
        public static void LoadToMemory(string resourcePath, bool isAsync, Action<bool, MemoryStream> callback, bool isEncrypted)
        {
            // Encrypted input is not read at all; the callback gets false and null.
            if (isEncrypted)
            {
                LogManager.LogError("file[", resourcePath, "] is marked encrypted, but no decryption key is known");
                Finish(callback, null);
                return;
            }

            if (isAsync)
            {
                // Returns at once; the callback runs later, when the coroutine hands over its
                // stream.
                ContextEntranceUtils.StaticStartCoroutine(
                    shell.RTextAssetLoader.LoadToMemoryAsync(resourcePath, stream => Finish(callback, stream)));
                return;
            }

            Finish(callback, shell.RTextAssetLoader.LoadToMemory(resourcePath));
        }

        public static void LoadToBytesAnyPath(string path, Action<bool, byte[]> callback)
        {
            byte[] bytes = null;
            try
            {
                bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                // Any read error is logged and reported to the callback as false with null bytes
                // instead of being thrown.
                LogManager.LogError("file[", path, "] fail to LoadToBytesAnyPath: ", e.Message);
            }

            if (callback != null)
            {
                callback(bytes != null, bytes);
            }
        }

        private static void Finish(Action<bool, MemoryStream> callback, MemoryStream stream)
        {
            if (callback != null)
            {
                callback(stream != null, stream);
            }
        }
    }
}
