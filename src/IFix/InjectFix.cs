/*
 * Looks for a hot-fix patch file at PathUtils.InjectFixCodePath and only logs what it finds: a
 * plain message when there is no file, a warning when there is one, and in both cases the current
 * code keeps running.
 */
using System.IO;
using com.bribevex.Common;

namespace IFix
{
    /// <summary>
    /// 热修复入口：补丁文件下载到 PathUtils.InjectFixCodePath。
    /// 这里没有热修复虚拟机，补丁从不加载，WrappersManagerImpl.IsPatched 始终为 false。
    /// </summary>
    public class InjectFix
    {
        public void Inject()
        {
            var patchPath = PathUtils.InjectFixCodePath;
            if (!File.Exists(patchPath))
            {
                LogManager.Log("InjectFix: no patch at ", patchPath);
                return;
            }

            LogManager.LogWarning("InjectFix: patch ", patchPath, " is not loaded, no hot-fix virtual machine in this build; running unpatched code");
        }
    }
}
