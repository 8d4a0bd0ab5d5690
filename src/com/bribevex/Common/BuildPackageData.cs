/*
 * Loads the packaging settings (platform, channel, version, package and patch types, SDK and
 * project paths) from a JSON file at a fixed path. It returns null and logs an error if the file
 * is absent or parsing yields null.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    //最终我们需要生成的包的来源和配置。这个数据文件会要求能看
    public class BuildPackageData
    {
        public int PlatformType;
        public int Channel;
        public string Version;
        public bool IsRenewGenerateBasePackage;
        public int PackageType;
        /// <summary>
        /// lua和c#的根路径
        /// </summary>
        public string SdkPath;
        
        //要编译的工程文件夹路径
        public string ProjectPath;
        
        public int PatchType;

        public static BuildPackageData GetBuildPackageData()
        {
            if (!System.IO.File.Exists(PathUtils.BuildPackageDataFilePath))
            {
                LogManager.LogError("File not exist : ",PathUtils.BuildPackageDataFilePath);
                return null;
            }
            
            // JsonUtility fills the public fields above by matching names, so JSON keys must match
            // them exactly.
            BuildPackageData data = JsonUtility.FromJson<BuildPackageData>(System.IO.File.ReadAllText(PathUtils.BuildPackageDataFilePath));
            if(data==null)
            {
                LogManager.LogError("无法加载",data);
                return null;
            }
            return data;
        }
    }
}
