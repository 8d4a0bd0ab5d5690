using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.nativecode;

namespace com.bribevex.Common
{
    [Serializable]
    public class AppInfoConfig : JsonData
    {
        /// <summary>
        /// Serialized list of per-app entries; it is the only source for the lookup dictionary, and
        /// each entry is keyed by its BundleID.
        /// </summary>
        [SerializeField]
        private List<AppInfo> _appMap = null;

        /// <summary>
        /// Built lazily by TouchDict and null until Init runs with a non-null _appMap.
        /// ExistBundleID reads it directly, so every lookup depends on Init having run first.
        /// </summary>
        private IDictionary<string, AppInfo> _bundleIDInfoDict = null;
        public string CDNServerBaseURL;
        public string DownloadServerBaseURL;
        public string DownloadServerTrueURL;

        [Serializable]
        public class AppInfo
        {
            public string BundleID;    
            public string FValue;
            public string ForceUpdate; 
            public string ID;          
            public string Version;
            public string DebugVersion;
            public string NextVersion;
            public string DownloadUrl;
            public string DownloadInfo;
            public string IsQuick;
            public string List;
            public int ShowRate;
            public int TiliTime;
            public int MaxTiLiCount;
            public string RedTime;

        }

        /// <summary>
        /// Call this after _appMap has been filled from data and before any getter.
        /// </summary>
        public void Init()
        {
            TouchDict();
        }

        private void TouchDict()
        {
            // The dictionary is built only once, so later Init calls leave it unchanged. With no
            // list loaded, nothing is built.
            if (_bundleIDInfoDict != null || _appMap == null)
            {
                return;
            }

            _bundleIDInfoDict = new Dictionary<string, AppInfo>(_appMap.Count);

            foreach (var info in _appMap)
            {
                // With duplicate BundleIDs the first entry wins and later ones are skipped, so Add
                // never sees a repeated key. For example, two entries for the same ID keep the
                // earlier one.
                if (!ExistBundleID(info.BundleID))
                {
                    _bundleIDInfoDict.Add(info.BundleID, info);
                }
            }
        }

        public bool ExistBundleID(string bundleID)
        {
            return _bundleIDInfoDict.ContainsKey(bundleID);
        }

        /// <summary>
        /// An unknown ID is logged and returns null. The per-app getters below use that null to
        /// pick their fallbacks.
        /// </summary>
        public AppInfo GetAppByBundleID(string bundleID)
        {
            if (!ExistBundleID(bundleID))
            {
                LogManager.LogError("bundleID is not found, ", bundleID);
                return null;            
            }
            return _bundleIDInfoDict[bundleID];
        }
        public string GetAppFValue()
        {
            // Every getter looks up the current package name after trimming it. The
            // null-conditional makes the whole result null when there is no entry.
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            return GetAppByBundleID(packageName.Trim())?.FValue.Trim();
        }
        public int GetAppVersion()
        {
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            AppInfo app = GetAppByBundleID(packageName.Trim());
            // With no entry, the version number comes from GetVersionNum(null) instead of the
            // configured string.
            if (app == null)
                return Version.GetVersionNum(null);
            else
                return Version.GetVersionNum(app.Version);
        }
        public string GetAppDownloadUrl()
        {
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            return GetAppByBundleID(packageName.Trim())?.DownloadUrl;
        }
        public string GetAppDownloadInfo()
        {
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            return GetAppByBundleID(packageName.Trim())?.DownloadInfo;
        }
        public string GetAppServerList()
        {
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            return GetAppByBundleID(packageName.Trim())?.List;
        }
        public int GetAppAdRate()
        {
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            // With no entry the ad rate is 0.
            return GetAppByBundleID(packageName.Trim())?.ShowRate ?? 0;
        }
        public int GetTiliTime()
        {
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            // The game-constant recovery time is used only when the entry is missing. A present
            // entry whose TiliTime is 0 still returns 0, because ?? replaces only null.
            return GetAppByBundleID(packageName.Trim())?.TiliTime ?? ManagerMediator.ConfigManager.GameConstantsConfig.EveryoneTiLiRecoverTime;
        }
        public int GetMaxTiLiCount()
        {
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            // As with TiliTime, a present entry with MaxTiLiCount 0 returns 0 rather than the game
            // constant.
            return GetAppByBundleID(packageName.Trim())?.MaxTiLiCount ?? ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount;
        }
        public int GetAppRedTime()
        {
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            Debug.Log("GetAppAdRate:packageName:" + packageName);
            AppInfo b = GetAppByBundleID(packageName.Trim());
            Debug.Log(b);
            Debug.Log(b?.RedTime);
            return StringUtils.ToInt(b?.RedTime);
        }
        public string GetAppDebugVersion()
        {
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            return GetAppByBundleID(packageName.Trim())?.DebugVersion.Trim();
        }
        public string GetAppNextVersion()
        {
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            return GetAppByBundleID(packageName.Trim())?.NextVersion.Trim();
        }
        public bool GetAppIsQuick()
        {
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            // With no entry, null is compared with "1" and gives false. Only a trimmed value of
            // exactly "1" gives true.
            return GetAppByBundleID(packageName.Trim())?.IsQuick.Trim()=="1";
        }
        public bool IsForceUpdate()
        {
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            AppInfo app = GetAppByBundleID(packageName.Trim());
            if (app == null)
                return false;
            else
                return app.ForceUpdate.Trim()!="0";
        }

        public bool IsNextVersion()
        {           
            string androidAppVersion = Version.GetAndroidAppVersion();
            // Reads NextVersion through the static ConfigManager.AppInfoConfig rather than through
            // this instance. If that value is null, Equals returns false.
            string nextVersion = ConfigManager.AppInfoConfig.GetAppNextVersion();
            return androidAppVersion.Equals(nextVersion);
        }

        public static bool isLBWan()
        {
            string packageName = NativeCodeGlobalInterface.GetPackageName();
            // The package name is compared untrimmed and exactly against three fixed names, unlike
            // the instance getters, which trim it first.
            if ("com.garnerix.youcheng".Equals(packageName) || "com.garnerix.xuanzang".Equals(packageName) || "com.garnerix.lbw".Equals(packageName))
                return true;
            else
                return false; 
        }
        public bool IsUpdateByBrowser()
        {
            // Update goes through the browser when the package is one of those fixed names or the
            // app's entry has IsQuick set to "1".
            return isLBWan() || GetAppIsQuick();
        }
    }
}
