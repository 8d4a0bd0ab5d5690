/*
 * Must run as a coroutine: it creates the download archive and temp folders, then waits until
 * Resources.UnloadUnusedAssets has finished.
 */
using System.Collections;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 资源管理器：资源都经 Resources 加载，热更文件放在本版本的存档目录
    /// </summary>
    public class ResourceManager : Singleton<ResourceManager>
    {
        public IEnumerator InitAsync()
        {
            PathUtils.DirectoryCreate(PathUtils.DownloadArchivePath);
            PathUtils.DirectoryCreate(PathUtils.TempPath);
            // 释放壳子阶段加载、已不再引用的资源
            yield return Resources.UnloadUnusedAssets();
        }
    }
}
