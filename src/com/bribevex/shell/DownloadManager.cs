/*
 * Drives the shell's pre-game download step as a persistent singleton: it fetches the appinfo
 * file, decides whether a forced reinstall is needed, and holds a patch pipeline that downloads,
 * unpacks and promotes hot-update patches. Each DownloadState maps to a dispatcher that runs one
 * stage as a coroutine, usually around an RHttpDownloader, and reports IsStarted, IsFinished and
 * IsFailed. The patch stages hand data forward through manager fields: the downloaded PatchVersion
 * becomes a list of names, then a list of local files, then unpacked files plus a promoted
 * patchversion.json.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.Networking;
using com.bribevex.nativecode;
using com.bribevex.ChannelSDK;
using com.bribevex.SDK;
using Version = com.bribevex.Common.Version;

namespace com.bribevex.shell
{
    public class DownloadManager : UnitySingletonPersistent<DownloadManager>
    {
        /// <summary>
        /// Query suffix holding a 17-digit local timestamp down to milliseconds, so each request
        /// URL differs and HTTP caches keyed on the URL do not return an earlier copy of the server
        /// list, affiche or appinfo.
        /// </summary>
        private string _nowTime
        {
            get { return "?t=" + DateTime.Now.ToString("yyyyMMddHHmmssfff"); }
        }

        /// <summary>
        /// Prefers the CDN base from the downloaded appinfo config and falls back to the built-in
        /// client config when appinfo is null or lacks the field.
        /// </summary>
        private string _cdnServerBaseURL
        {
            get
            {
                if (ConfigManager.AppInfoConfig != null && ConfigManager.AppInfoConfig.CDNServerBaseURL != null)
                {
                    return ConfigManager.AppInfoConfig.CDNServerBaseURL;
                }

                return Singleton<DataManager>.Instance.ConfigManager.ClientConfig.CDNServerBaseURL;
            }
        }

        /// <summary>
        /// Same fallback order as _cdnServerBaseURL, for the server that hosts the server list and
        /// affiche.
        /// </summary>
        private string _downloadServerBaseURL
        {
            get
            {
                if (ConfigManager.AppInfoConfig != null && ConfigManager.AppInfoConfig.DownloadServerBaseURL != null)
                {
                    return ConfigManager.AppInfoConfig.DownloadServerBaseURL;
                }

                return Singleton<DataManager>.Instance.ConfigManager.ClientConfig.DownloadServerBaseURL;
            }
        }
        /// <summary>
        /// Root for patch data, laid out as cdn/patch/platform/app version, so each platform and
        /// installed app version reads its own patch set; the version file and the patches folder
        /// hang below it.
        /// </summary>
        private string _patchBaseUrl
        {
            get { return PathUtils.CombinePath(_cdnServerBaseURL, "patch", UnitySingletonPersistent<PlatformDevice>.Instance.Platform, Version.GetAndroidAppVersion()); }
        }

        private string _patchVersionUrl
        {
            get { return PathUtils.CombinePath(_patchBaseUrl, PatchVersionFileName); } }

        private string _patchFileBaseUrl
        {
            get { return PathUtils.CombinePath(_patchBaseUrl, "patches"); } }

        /// <summary>
        /// Server list and affiche sit under a fixed Android config folder of the download server,
        /// whatever the current platform.
        /// </summary>
        private string _configUrl
        {
            get { return PathUtils.CombinePath(_downloadServerBaseURL, "idiom", "config", "Android"); }
        }
        private string _serverListUrl
        {
            get { return PathUtils.CombinePath(_configUrl, PathUtils.ServerListFileName) + _nowTime; }
        }
        private string _afficheUrl
        {
            get { return PathUtils.CombinePath(_configUrl, PathUtils.AfficheFileName) + _nowTime; }
        }
        private string _appInfoUrl
        {
            // Appinfo comes from the CDN base, and once loaded its values take priority in the
            // base-URL getters above.
            get { return PathUtils.CombinePath(_cdnServerBaseURL, "block", "config", "android", "appinfo.json") + _nowTime; }
        }

        /// <summary>
        /// One dispatcher per state; lookups for states not added in Awake find nothing.
        /// </summary>
        private Dictionary<DownloadState, IDownloadStateDispatcher> _dispatcheres;

        /// <summary>
        /// Declaration order is the run order DispatchStateOneByOneAsync uses, since it walks
        /// Enum.GetValues.
        /// </summary>
        public enum DownloadState
        {
            DownLoadingAppInfo,
            DownloadingPatchVersion,
            HandlingPatchVersion,
            DownloadingPatch,
            HandlingPatch,
            DownloadingServerList,
            DownloadingAffiche,
        }
        
        private void Awake()
        {
            // Called here and again after the appinfo stage; the base-URL getters read
            // ConfigManager.AppInfoConfig and fall back to ClientConfig when it is null.
            ConfigManager.LoadPriority();
            
            // Only the appinfo and affiche dispatchers are registered, and DownloadAppInfo and
            // DownloadAffiche index this dictionary directly, so Awake must run before either is
            // called.
            _dispatcheres = new Dictionary<DownloadState, IDownloadStateDispatcher>
            {
                {DownloadState.DownLoadingAppInfo, new DownloadingAppInfoStateDispatcher(this)},
                {DownloadState.DownloadingAffiche, new DownloadingAfficheStateDispatcher(this)},
            };

            // The installed patchversion.json lives in the archive folder; a downloaded copy goes
            // to the temp folder first and is moved over only in
            // HandlingPatchStateDispatcher.OnSucceed.
            _patchVersionFilePath = PathUtils.CombinePath(PathUtils.ArchivePath, PatchVersionFileName);
            _tempPatchVersionPath = PathUtils.CombinePath(PathUtils.TempPath, PatchVersionFileName);
            _tempPatchBasePath = PathUtils.TempPath;
        }

        public MonoBehaviour CoroutineBehaviour
        {
            get { return ContextEntranceUtils.EntranceRoot; }
        }

        /// <summary>
        /// Shows the loading view and then runs only the appinfo stage; the forced-update check and
        /// the affiche download are separate public calls.
        /// </summary>
        public IEnumerator StartToDownloadAsync()
        {
            Singleton<UIManager>.Instance.ShellLoadingUiView.Show();
            yield return DownloadAppInfo();
        }

        /// <summary>
        /// Set by HandlingPatchVersionStateDispatcher when a pending patch carries bytes; together
        /// with _isUpdatePatchSuccessfully it makes CheckBytesPatch demand a restart.
        /// </summary>
        public bool _isNeedRestart;
        PatchVersion _currentPatchVersion;
        private PatchVersion _tempPatchVersion;
        /// <summary>
        /// Patch names still to fetch, filled by the HandlingPatchVersion stage and read by the
        /// DownloadingPatch stage.
        /// </summary>
        private readonly List<string> _tempPatchNameDownloadList = new List<string>();
        /// <summary>
        /// Local paths of fetched patches, appended by the DownloadingPatch stage and unpacked in
        /// that order by the HandlingPatch stage.
        /// </summary>
        private readonly List<string> _tempPatchDownloaded = new List<string>();
        private const string PatchVersionFileName = "patchversion.json";
        string _patchVersionFilePath;
        private string _tempPatchVersionPath;
        private string _tempPatchBasePath;
        private bool _isUpdatePatchSuccessfully;

        /// <summary>
        /// Acts only when patches were unpacked and one needed a restart: the dialog restarts the
        /// app on confirm and quits otherwise. The WaitWhile condition is always true, so the
        /// coroutine never resumes and anything awaiting it stays blocked while the dialog decides.
        /// </summary>
        private IEnumerator CheckBytesPatch ()
        {
            if (_isUpdatePatchSuccessfully && _isNeedRestart)
            {
                Singleton<UIManager>.Instance.ShellMessageBoxUiView.Show(ShellTextDictType.BytesPatch, isConfirm =>
                {
                    if (isConfirm)
                    {
                        UnitySingletonPersistent<PlatformDevice>.Instance.RestartApp();
                    }
                    else
                    {
                        UnitySingletonPersistent<PlatformDevice>.Instance.QuitApp();
                    }
                });
                
                yield return new WaitWhile(delegate { return true; });
            }
        }

        private IEnumerator DownloadAppInfo()
        {
            var dispatcher = _dispatcheres[DownloadState.DownLoadingAppInfo];
            yield return dispatcher.ProcessAsync(); 
            
            // Runs again now that the stage has finished writing PathUtils.AppInfoFilePath.
            ConfigManager.LoadPriority();
        }


        public IEnumerator DownloadAffiche()
        {
            var dispatcher = _dispatcheres[DownloadState.DownloadingAffiche];
            yield return dispatcher.ProcessAsync();
        }

        //finish 返回true
        public bool CheckRenewInstall()
        {
            // When a forced update applies, hides progress, shows the download prompt text from
            // appinfo and returns true at once; the answer arrives later in the callback, so the
            // result never waits for the user.
            if (IsRenewInstall())
            {
                Singleton<UIManager>.Instance.ShellLoadingUiView.HideProgress();
                Singleton<UIManager>.Instance.ShellMessageBoxUiView.Show(ConfigManager.AppInfoConfig.GetAppDownloadInfo(), isConfirm =>
                {
                    if (isConfirm)
                    {
                        // Browser updates need a URL from appinfo, and an empty one quits instead;
                        // otherwise the native layer runs the update.
                        if (ConfigManager.AppInfoConfig.IsUpdateByBrowser())
                        {
                            var url = ConfigManager.AppInfoConfig.GetAppDownloadUrl();
                            if (string.IsNullOrEmpty(url))
                            {
                                UnitySingletonPersistent<PlatformDevice>.Instance.QuitApp();
                                return;
                            }

                            NativeCodeGlobalInterface.UpdateByBrowser(url);
                        }
                        else
                        {
                            NativeCodeGlobalInterface.ToUpdate();
                        }
                    }
                    else
                    {
                        UnitySingletonPersistent<PlatformDevice>.Instance.QuitApp();
                    }
                });

                return true;
            }
            
            return false;
        }

        public static bool IsRenewInstall()
        {
            // A forced reinstall is required only when the installed version is below appinfo's,
            // appinfo marks the update as forced, and this is not a debug build; the same versions
            // in a development build give false.
            var curversion = Version.GetVersionNum();
            var serverVersion = ConfigManager.AppInfoConfig.GetAppVersion();
            var isForceUpdate = ConfigManager.AppInfoConfig.IsForceUpdate();
            LogManager.LogWarning(curversion + "  " + serverVersion + "   " + isForceUpdate);

            return curversion < serverVersion && isForceUpdate && !Debug.isDebugBuild;
        }

        public void DeleteOldResource()
        {
            // Keeps only the archive subfolder named after the current app version and deletes
            // every other one, dropping patch data from other app versions; does nothing when the
            // archive folder is missing.
            if (!Directory.Exists(PathUtils.ArchivePath))
            {
                return;
            }

            var childDirectorys = PathUtils.GetChildDirectorys(PathUtils.ArchivePath);
            foreach (var childDir in childDirectorys)
            {
                if (!childDir.Name.Equals(Version.GetAndroidAppVersion()))
                {
                    PathUtils.DirectoryDelete(childDir.FullName);
                }
            }
        }
        
        
        /// <summary>
        /// Managed 托管 的
        /// Unmanaged 非托管
        /// 这些特殊的执行文件是 不需要热更的原因是 这些文件是要经过iphonebuild 工具导出的.
        /// </summary>
        public static readonly string[] ManagedLibrary = { "Assembly-CSharp", };
        
        public static readonly string[] UnmanagedLibrary = { "", };
        
        /// <summary>
        /// Maps a project path to its built binary by file name, compared case-insensitively:
        /// 'Scripts/assembly-csharp.csproj' matches Assembly-CSharp and becomes
        /// 'Scripts/assembly-csharp.dll'. Path.ChangeExtension adds the dot when it is missing, so
        /// both 'dll' and '.so' work; names in neither list come back unchanged.
        /// </summary>
        public static string GetLibraryNameFromProjectPath(string projectPath)
        {
            var filename = Path.GetFileNameWithoutExtension(projectPath);
            foreach (var library in  ManagedLibrary)
            {
                if (string.Compare(filename, library, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return Path.ChangeExtension(projectPath, "dll");
                }
            }
            
            foreach (var library in  UnmanagedLibrary)
            {
                if (string.Compare(filename, library, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return Path.ChangeExtension(projectPath, ".so");
                }
            }

            return projectPath;
        }

        #region nouse
        /// <summary>
        /// Runs each remaining state in enum order, skipping appinfo and affiche, which have their
        /// own entry points. A state missing from _dispatcheres or mapped to null counts as a
        /// failure. hasOtherFail is overwritten by each run's IsFailed, so the skip check depends
        /// on the latest dispatcher run or on a missing state after it.
        /// </summary>
        private IEnumerator DispatchStateOneByOneAsync()
        {
            Singleton<UIManager>.Instance.ShellLoadingUiView.HideProgress();
            
            var hasOtherFail = false;

            foreach (DownloadState ts in Enum.GetValues(typeof(DownloadState)))
            {
                if (ts.Equals(DownloadState.DownLoadingAppInfo)
                    || ts.Equals(DownloadState.DownloadingAffiche))
                {
                    continue;
                }

                LogManager.LogFormat("DownloadManager {0}!", ts);
                
                if (!_dispatcheres.TryGetValue(ts, out var dispatcher))
                {
                    hasOtherFail = true;
                    LogManager.LogError("无效的状态", ts);
                    continue;
                }

                if (dispatcher == null)
                {
                    hasOtherFail = true;
                    LogManager.LogError("未注册的状态", ts);
                    continue;
                }

                // Only stages that opt in through IsSkipAfterFailure are skipped; the rest run
                // even after a failure.
                if (hasOtherFail && dispatcher.IsSkipAfterFailure)
                {
                    LogManager.LogError(ts, "的上一个状态处理失败了");
                    continue;
                }

                yield return dispatcher.ProcessAsync();
                
                hasOtherFail = dispatcher.IsFailed;
                
                dispatcher = null;
            }

            Singleton<UIManager>.Instance.ShellLoadingUiView.HideProgress();
        }
        #endregion
        
        /// <summary>
        /// 每一种下载状态都应该有一个Dispatcher
        /// </summary>
        public interface IDownloadStateDispatcher
        {
            DownloadManager Manager { get; }
            DownloadState State { get; }

            bool IsStarted { get; }

            bool IsFinished { get; }

            bool IsFailed { get; }

            bool IsSkipAfterFailure { get; }

            IEnumerator ProcessAsync();
        }

        /// <summary>
        /// 抽象类实现了一个Dispatcher应有的基本状态
        /// </summary>
        public abstract class AbstractDownloadStateDispatcher : IDownloadStateDispatcher
        {
            public DownloadManager Manager { get; private set; }

            public DownloadState State { get; private set; }

            public bool IsStarted { get; protected set; }

            public bool IsFinished { get; protected set; }

            public bool IsFailed { get; protected set; }

            public bool IsSkipAfterFailure { get; protected set; }

            protected AbstractDownloadStateDispatcher(DownloadManager manager, DownloadState state)
            {
                Manager = manager;
                State = state;

                IsStarted = false;
                IsFinished = false;
                // A stage counts as failed until OnSucceed runs, so one that ends without calling
                // either reports failure.
                IsFailed = true;
            }

            public virtual IEnumerator ProcessAsync()
            {
                yield return null;
            }

            protected virtual void OnSucceed()
            {
                IsFinished = true;
                IsFailed = false;
            }

            protected virtual void OnFail()
            {
                IsFinished = true;
                IsFailed = true;
                LogManager.LogError("Fail to ", State);
            }

            protected virtual void RefreshTip()
            {
                // Passes the value TypeUtils.GetEnumInvalid gives for ShellTextDictType; stages
                // with their own tip text override this.
                Singleton<UIManager>.Instance.ShellLoadingUiView.ShowTip(TypeUtils.GetEnumInvalid<ShellTextDictType>());
            }

            /// <summary>
            /// Shows nothing by default; each override defines its own param order.
            /// </summary>
            protected virtual void RefreshProgress(params object[] param)
            {
            }
        }

        /// <summary>
        /// 在开始展示各种子UI的时候 就进行app的信息的下载 
        /// 
        /// 作用 拿到appinfo的信息
        /// </summary>
        public class DownloadingAppInfoStateDispatcher : AbstractDownloadStateDispatcher
        {
            public DownloadingAppInfoStateDispatcher(DownloadManager manager) : base(manager, DownloadState.DownLoadingAppInfo)
            {
                IsSkipAfterFailure = false;
            }

            public override IEnumerator ProcessAsync()
            {
                IsStarted = true;
                
                RefreshTip();
                // Appinfo is fetched without resume and with a 5-second timeout.
                using (var appInfoLoader = RHttpDownloader.Load(Manager._appInfoUrl, PathUtils.AppInfoFilePath, null,false ,5))
                {
                    yield return appInfoLoader.WaitForCompleteAsync();
                    if (appInfoLoader.IsError)
                    {
                        // On failure the Android SDK init still runs, then a retry dialog opens:
                        // confirm starts Shell.InitNext in a new coroutine and hides the box, and
                        // cancel exits through the channel SDK.
                        OnFail();

                       
                       AllSDKManager.InitAndroid();
                        Singleton<UIManager>.Instance.ShellMessageBoxUiView.Show("无法链接热更服务器，是否重连?", isConfirm =>
                        {
                            LogManager.LogWarning("isconfirm ",isConfirm);
                            if (isConfirm)
                            {
                                ContextEntranceUtils.StaticStartCoroutine(UnitySingletonPersistent<Shell>.Instance.InitNext());
                                  Singleton<UIManager>.Instance.ShellMessageBoxUiView.Hide();
                                return;
                            }
                            ChannelSDKInterfaceGlobal.Exit();
                        });
                        // Holds this coroutine while IsFailed is true; in the shown code only
                        // OnSucceed clears it, so a retry goes through the new InitNext coroutine
                        // and does not resume this one.
                        yield return new WaitUntil(delegate { return  !IsFailed; });

                    }
                }
                OnSucceed();
            }
        }

        public class DownloadingPatchVersionStateDispatcher : AbstractDownloadStateDispatcher
        {
            public DownloadingPatchVersionStateDispatcher(DownloadManager manager) : base(manager, DownloadState.DownloadingPatchVersion)
            {
                // The only stage that opts into being skipped after an earlier failure.
                IsSkipAfterFailure = true;
            }
            /// <summary>
            /// 加载patchversion
            /// </summary>
            public override IEnumerator ProcessAsync()
            {
                IsStarted = true;
                
                RefreshTip();
                // Saved to the temp path so the installed patchversion.json stays untouched until
                // the HandlingPatch stage succeeds.
                using (var patchVersionLoader = RHttpDownloader.Load(Manager._patchVersionUrl, Manager._tempPatchVersionPath, null))
                {
                    yield return patchVersionLoader.WaitForCompleteAsync();
                    if (patchVersionLoader.IsError)
                    {
                        OnFail();
                        yield break;
                    }
                }

                // A file that parses to null fails the stage; a parsed object is shared with the
                // HandlingPatchVersion stage through the manager.
                Manager._tempPatchVersion = JsonUtility.FromJson<PatchVersion>(FileUtils.ReadAllText(Manager._tempPatchVersionPath));
                if (Manager._tempPatchVersion != null)
                {
                    OnSucceed();
                }
                else
                {
                    OnFail();
                }
            }
            protected override void RefreshTip()
            {
                Singleton<UIManager>.Instance.ShellLoadingUiView.ShowTip(ShellTextDictType.DownloadPatchVersion);
            }
        }
        
        /// <summary>
        /// 对比 patchversion （需要下载的补丁）
        /// </summary>
        public class HandlingPatchVersionStateDispatcher : AbstractDownloadStateDispatcher
        {
            public HandlingPatchVersionStateDispatcher(DownloadManager manager) : base(manager, DownloadState.HandlingPatchVersion)
            {
                IsSkipAfterFailure = false;
            }
            /// <summary>
            /// 累计计算需要补充的补丁系
            /// </summary>
            public override IEnumerator ProcessAsync()
            {
                IsStarted = true;
                
                RefreshTip();
                // Cleared first so a rerun does not append to an older list.
                Manager._tempPatchNameDownloadList.Clear();

                if (Manager._tempPatchVersion == null)
                {
                    OnFail();
                    yield break;
                }

                // With no installed version the empty string is used, which starts the download at
                // index 0 below.
                string currentResourceVersion = Manager._currentPatchVersion != null ? Manager._currentPatchVersion.ResourceVersion : string.Empty;
                // When the resource version equals the installed one, the stage is marked finished
                // but IsFailed is set back to true, so the sequential runner sees a failure, and
                // the cleared list leaves nothing to fetch.
                if (string.CompareOrdinal(Manager._tempPatchVersion.ResourceVersion, currentResourceVersion) == 0)
                {
                    OnSucceed();
                    IsFailed = true;
                    yield break;
                }

                // Downloading starts just after the PatchFiles entry equal to the installed
                // resource version. E.g. PatchFiles [a, b, c] with installed 'a' gives index 1 and
                // queues b and c; an unmatched or empty installed version gives 0 and queues all
                // three.
                var index = !string.IsNullOrEmpty(currentResourceVersion) ? 
                    Manager._tempPatchVersion.PatchFiles.FindIndex(str => string.CompareOrdinal(currentResourceVersion, str) == 0) + 1 :
                    0;

                // index equals Count when the installed version is the last entry; with nothing to
                // fetch this is handled like the equal-version case.
                if (index < 0 || index >= Manager._tempPatchVersion.PatchFiles.Count)
                {
                    OnSucceed();
                    IsFailed = true;
                    yield break;
                }

                Manager._tempPatchNameDownloadList.AddRange(Manager._tempPatchVersion.PatchFiles.GetRange(index, Manager._tempPatchVersion.PatchFiles.Count - index));
                
                OnSucceed();

                
                // ContainBytes is read at the same indices as PatchFiles from index on: the first
                // true sets _isNeedRestart and stops, and each false before it clears it. E.g.
                // [false, true, false] from index 1 gives true; when index is past the end of
                // ContainBytes the flag keeps its old value.
                for (int i = index; i < Manager._tempPatchVersion.ContainBytes.Count; i++)
                {
                    if (Manager._tempPatchVersion.ContainBytes[i])
                    {
                        Manager._isNeedRestart = true;
                        break;
                    }
                    else
                    {
                        Manager._isNeedRestart = false;
                    }
                }
            }
            protected override void RefreshTip()
            {
                Singleton<UIManager>.Instance.ShellLoadingUiView.ShowTip(ShellTextDictType.HandlePatchVersion);
            }
        }
        
        /// <summary>
        /// 下载补充的补丁
        /// </summary>
        public class DownloadingPatchStateDispatcher : AbstractDownloadStateDispatcher
        {
            public DownloadingPatchStateDispatcher(DownloadManager manager) : base(manager, DownloadState.DownloadingPatch)
            {
                IsSkipAfterFailure = false;
            }
            /// <summary>
            /// 新版本 和 应该更新的步骤都已经计算出来了. 就可以进行更新了. 
            ///  开始根据新版本的累计文件 来一一开始下载.
            /// </summary>
            public override IEnumerator ProcessAsync()
            {
                IsStarted = true;
                
                RefreshTip();

                yield return ContextEntranceUtils.StaticStartCoroutine(DownloadPatchesAsync());
            }
            
            /// <summary>
            /// param is (patch name, total bytes, downloaded bytes), and sizes reach the view in
            /// MiB, e.g. 5242880 bytes shows as 5. The total stays 0 until the handler has received
            /// Content-Length.
            /// </summary>
            protected override void RefreshProgress(params object[] param)
            {
                var patchName = param[0] as string;
                var totalLength = (long) param[1];
                var downloadedLength = (long) param[2];
                Singleton<UIManager>.Instance.ShellLoadingUiView.ShowProgress(MathUtils.SafeDivideFloat(downloadedLength,totalLength)  ,
                    ShellTextDictType.DownloadPatch,
                    patchName, 
                    downloadedLength * (1f / (1024 * 1024)),
                    totalLength * (1f / (1024 * 1024)));

            }
            
            /// <summary>
            /// Hides the dialog, then on confirm downloads again from the first queued name; cancel
            /// quits the app.
            /// </summary>
            private void ContinueDownloadPatches(bool isConfirm)
            {
                Singleton<UIManager>.Instance.ShellMessageBoxUiView.Hide();
                
                if (isConfirm)
                {
                    ContextEntranceUtils.StaticStartCoroutine(DownloadPatchesAsync());
                }
                else
                {
                    UnitySingletonPersistent<PlatformDevice>.Instance.QuitApp();
                }
            }

            private IEnumerator DownloadPatchesAsync()
            {
                // Names are fetched one at a time from the CDN patches folder into the temp
                // folder, and each local path is queued for the HandlingPatch stage.
                foreach (var tempPatchName in Manager._tempPatchNameDownloadList)
                {
                    string url = PathUtils.CombinePath(Manager._patchFileBaseUrl, tempPatchName);
                    string patchPath = PathUtils.CombinePath(Manager._tempPatchBasePath, tempPatchName);
                    var curTempPatchName = tempPatchName;
                    using (var patchLoader = RHttpDownloader.Load(url, patchPath,
                        (contentLength, downloadedLength) => {
                            RefreshProgress(curTempPatchName, contentLength, downloadedLength);
                        }))
                    {
                        yield return patchLoader.WaitForCompleteAsync();
                        if (patchLoader.IsError)
                        {
                            OnFail();
                            yield return null;
                        }
                        Manager._tempPatchDownloaded.Add(patchPath);
                    }
                }
                OnSucceed();
            }
        }
        
        
        /// <summary>
        /// 处理补丁
        /// 解压缩 之后解包到下载目录
        /// </summary>
        public class HandlingPatchStateDispatcher : AbstractDownloadStateDispatcher
        {
            public HandlingPatchStateDispatcher(DownloadManager manager) : base(manager, DownloadState.HandlingPatch)
            {
                IsSkipAfterFailure = false;
            }
            
            public override IEnumerator ProcessAsync()
            {
                IsStarted = true;
                
                RefreshTip();
                // Each patch is first LZMA-decompressed to a sibling .temp file and then unpacked
                // into DownloadArchivePath, in the order the patches were downloaded.
                foreach (var downloadedPatch in Manager._tempPatchDownloaded)
                {
                    var patchName = Path.GetFileName(downloadedPatch);
                    var tempPath = Path.ChangeExtension(downloadedPatch, ".temp");
                    yield return LZMAFile.DeCompressAsync(downloadedPatch, tempPath, (processSize, size) => {
                        // The callbacks report (processed, total), and RefreshProgress takes them
                        // as (text, name, total, processed).
                        RefreshProgress(ShellTextDictType.DecompressPatch, patchName, size, processSize);
                    });
                    
                    yield return UPKFolder.UnPackFolderAsync(tempPath, PathUtils.DownloadArchivePath, (processSize, size) => { 
                        RefreshProgress(ShellTextDictType.UnpackPatch, patchName, size, processSize);
                    });
                }
                OnSucceed();
            }
            /// <summary>
            /// The installed version record is replaced only after the unpack loop ends, by moving
            /// the temp patchversion.json into the archive; the success flag then lets
            /// CheckBytesPatch act.
            /// </summary>
            protected override void OnSucceed()
            {
                base.OnSucceed();
                
                FileUtils.FileMove(Manager._tempPatchVersionPath, Manager._patchVersionFilePath); 
                
                Manager._isUpdatePatchSuccessfully = true;
            }
            protected override void RefreshProgress(params object[] param)
            {
                var textId = (ShellTextDictType) param[0];
                var patchName = param[1] as string;
                var totalLength = (long) param[2];
                var handlingLength = (long) param[3];
                Singleton<UIManager>.Instance.ShellLoadingUiView.ShowProgress(MathUtils.SafeDivideFloat(handlingLength,totalLength),
                    textId,
                    patchName, 
                    handlingLength * (1f / (1024 * 1024)),
                    totalLength * (1f / (1024 * 1024)));
            }
        }

        //下载服务器列表
        public class DownloadingServerListStateDispatcher : AbstractDownloadStateDispatcher
        {
            public DownloadingServerListStateDispatcher(DownloadManager manager) : base(manager, DownloadState.DownloadingServerList)
            {
                IsSkipAfterFailure = false;
            }

            public override IEnumerator ProcessAsync()
            {
                IsStarted = true;
                
                RefreshTip();
                // Uses the timestamped URL and saves to PathUtils.ServerListFilePath without
                // resume.
                using (var serverListLoader = RHttpDownloader.Load(Manager._serverListUrl, PathUtils.ServerListFilePath, null))
                {
                    yield return serverListLoader.WaitForCompleteAsync();
                    if (serverListLoader.IsError)
                    {
                        OnFail();
                        yield break;
                    }
                }

                OnSucceed();
            }
        }

        //下载最新公告
        public class DownloadingAfficheStateDispatcher : AbstractDownloadStateDispatcher
        {
            public DownloadingAfficheStateDispatcher(DownloadManager manager)
                : base(manager, DownloadState.DownloadingAffiche) 
            {
                IsSkipAfterFailure = false;
            }

            /// <summary>
            /// Shows no tip, unlike the other stages; the result goes to PathUtils.AfficheFilePath.
            /// </summary>
            public override IEnumerator ProcessAsync()
            {
                IsStarted = true;
                using (var afficheLoader = RHttpDownloader.Load(Manager._afficheUrl, PathUtils.AfficheFilePath, null))
                {
                    yield return afficheLoader.WaitForCompleteAsync();
                    if (afficheLoader.IsError)
                    {
                        OnFail();
                        yield break;
                    }
                }

                OnSucceed();
            }
        }

    }

}
