/*
 * Loads text assets from the Resources folder as bytes, a MemoryStream or a UTF-8 string, either
 * at once or as coroutines that report through a callback. Each form builds on the one below it:
 * strings come from streams, streams come from bytes, and only the byte loaders touch Resources.
 */
using com.bribevex.Common;
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.bribevex.shell
{
    public class RTextAssetLoader
    {
        public static byte[] LoadToBytes(string resourcePath)
        {
            // The extension is stripped before lookup because Resources paths are given without
            // one.
            var textAssets = Resources.Load<TextAsset>(PathUtils.GetPathWithoutExtension(resourcePath));
            if (null == textAssets)
            {
                LogManager.LogError(new object[]
					{
						"file[" + resourcePath + "] fail to LoadToBytes"
					});
                return null;
            }

            return textAssets.bytes;
        }

        public static MemoryStream LoadToMemory(string resourcePath)
        {
            byte[] bytes = LoadToBytes(resourcePath);

            if (null == bytes)
            {
                LogManager.LogError(new object[]
					{
						"file[" + resourcePath + "] fail to LoadToMemory"
					});
                return null;
            }
            return new MemoryStream(bytes);
        }

        /// <summary>
        /// A missing asset logs three errors, one per layer from LoadToBytes up, and this returns
        /// null.
        /// </summary>
        public static string LoadToString(string resourcePath)
        {
            MemoryStream memoryStream = LoadToMemory(resourcePath);
            if (null == memoryStream)
            {
                LogManager.LogError(new object[]
					{
						"file[" + resourcePath + "] fail to LoadToString"
					});
                return null;
            }
            return Encoding.UTF8.GetString(memoryStream.ToArray());
        }

        /// <summary>
        /// Must be run as a coroutine; the callback gets the asset's bytes, or null when no
        /// TextAsset was found, and this layer logs nothing.
        /// </summary>
        public static IEnumerator LoadToBytesAsync(string resourcePath, Action<byte[]> callback = null)
        {
            ResourceRequest request = Resources.LoadAsync<TextAsset>(PathUtils.GetPathWithoutExtension(resourcePath));
            yield return new WaitUntil(() => { return request.isDone; });
            if (null != callback)
            {
                callback(null != request.asset ? ((TextAsset)request.asset).bytes : null);
            }
        }

        /// <summary>
        /// With no callback the load still runs but its result is dropped, and a missing asset then
        /// produces no log at this layer either.
        /// </summary>
        public static IEnumerator LoadToMemoryAsync(string resourcePath, Action<MemoryStream> callback = null)
        {
            Action<byte[]> cb = null;
            if (null != callback)
            {
                cb = obj =>
                {
                    if (null == obj)
                    {
                        LogManager.LogError(new object[]
						{
							"file[" + resourcePath + "] fail to LoadToMemory"
						});
                        callback(null);
                        return;
                    }
                    callback(new MemoryStream(obj));
                };
            }

            // Yielding the inner enumerator lets Unity run the byte load to the end before this
            // coroutine finishes.
            yield return LoadToBytesAsync(resourcePath, cb);
        }

        public static IEnumerator LoadToStringAsync(string resourcePath, Action<string> callback = null)
        {
            Action<MemoryStream> cb = null;
            if (null != callback)
            {
                cb = obj =>
                {
                    if (null == obj)
                    {
                        LogManager.LogError(new object[]
						{
							"file[" + resourcePath + "] fail to LoadToString"
						});
                        // Unlike LoadToString, a failure here reports an empty string rather than
                        // null.
                        callback(string.Empty);
                        return;
                    }
                    callback(Encoding.UTF8.GetString(obj.ToArray()));
                };
            }
            yield return LoadToMemoryAsync(resourcePath, cb);
        }
    }
}
