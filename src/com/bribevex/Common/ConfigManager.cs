/*
 * Loads the game's named JSON configs from packed config.db files into one table keyed by name,
 * then copies entries into this manager's attributed fields by reflection. ReInit reads the
 * update-directory pack first, if one exists, and then the installed pack, skipping names already
 * loaded. Binding runs after the installed pack is parsed. App info and the server list are then
 * read again from their own JSON files, and the affiche is fetched later by the LoadAffichey
 * coroutine. GetConfig looks entries up by name or, through the two-way map, by registered type.
 */
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.shell;
using DataPacker;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 配置管理器
    /// </summary>
    public class ConfigManager
    {
        #region Public Values - Attributions

        /// <summary>
        /// 配置文件、游戏内枚举记录文件索引
        /// </summary>
        public static readonly TwoWayDictionary<string, Type> s_ConfigDefines = new TwoWayDictionary<string, Type>
        {
            { "game_constants", typeof(GameConstantsConfig)},
            { "appinfo", typeof(AppInfoConfig)},
            { "affiche", typeof(AfficheConfig)},
            { "affiche_after_login", typeof(AfficheAfterLoginConfig) },
            { "channel", typeof(ChannelConfig)},
            { "client", typeof(ClientConfig)},
            { "client_game", typeof(ClientGameConfig)},
            { "UIConfig", typeof(UIConfig)},
            { "UIDynamicEffectConfig", typeof(UIDynamicEffectConfig)},
            { "UIEffectConfig", typeof(UIEffectConfig) },
            { "serverlist", typeof(Common.ServerListConfig) },
        };

        /// <summary>
        /// 用于确认公告下载完成的文件列表
        /// </summary>
        public List<string> DownloadAffiches = new List<string>();

        #endregion

        #region Private Values

        /// <summary>
        /// Parsed configs keyed by the name stored in the pack. ReInit fills it, and GetConfig and
        /// the attribute binding read it. An entry added from the update pack blocks the installed
        /// copy of the same name.
        /// </summary>
        private readonly IDictionary<string, IData> _loadedData = new Dictionary<string, IData>();
        /// <summary>
        /// Static so that the static LoadPriority can assign it. LoadPriority replaces it when the
        /// app info file parses, and otherwise keeps the earlier value.
        /// </summary>
        [Config("appinfo")] public static AppInfoConfig AppInfoConfig;


        [Config("channel")] public ChannelConfig ChannelConfig;

        [Config("client")] public ClientConfig ClientConfig;

        [Config("client_game")] public ClientGameConfig ClientGameConfig;

        [Config("game_constants")] public GameConstantsConfig GameConstantsConfig;

        [Config("UIConfig")] public UIConfig UIConfig;

        [Config("UIDynamicEffectConfig")]
        public UIDynamicEffectConfig UIDynamicEffectConfig;

        [Config("UIEffectConfig")] public UIEffectConfig UIEffectConfig;

        [Config("affiche")] public AfficheConfig AfficheConfig;

        /// <summary>
        /// LoadAffichey reads this through ManagerMediator to find the affiche file name, so it
        /// must be loaded before that coroutine runs.
        /// </summary>
        [Config("serverlist")] public ServerListConfig ServerListConfig;

        #endregion

        #region Public Methods

        /// <summary>
        /// 重新初始化，包括读取配置，反射加载字段
        /// </summary>
        public void ReInit()
        {
            // Forgets which affiche files were already fetched, so the next LoadAffichey downloads
            // again.
            DownloadAffiches.Clear();

            // Drops the previous results so stale entries cannot linger and Add does not meet keys
            // from the last load.
            _loadedData.Clear();

            //读取更新目录的config.db
            if (File.Exists(PathUtils.UpdateConfigPath))
            {
                // Read only when the update pack exists. Its entries are added before the
                // installed pack's, which lets them take precedence.
                RTextAssetLoader.LoadToBytesAnyPath(
                    PathUtils.UpdateConfigPath,
                    (isOk, obj) =>
                    {
                        if (!isOk || obj == null)
                        {
                            LogManager.LogError("读取解压配置文件失败:", PathUtils.UpdateConfigPath);
                            return;
                        }

                        var unpacker = new ConfigUnPacker(obj);

                        // Consumes the header before the loop. Each UnPackSingleConfig call then
                        // yields one name and its JSON text, until the call returns false.
                        unpacker.UnpackHead();

                        string name = null, json = null;
                        while (unpacker.UnPackSingleConfig(ref name, ref json))
                        {
                            // Names missing from s_ConfigDefines fall back by prefix, using an
                            // ordinal, case-sensitive check. For example, "FuBen_1" parses as
                            // FuBenStageMapToolsData, while "fuben_1" or "Stage_FuBen" parse as
                            // SceneConfig.
                            if (!s_ConfigDefines.TryGetValue(name, out var type))
                            {
                                if (name.IndexOf("FuBen", StringComparison.Ordinal) == 0)
                                {
                                    type = typeof(FuBenStageMapToolsData);
                                }
                                else
                                {
                                    type = typeof(SceneConfig);
                                }
                            }

                            IData config;
                            try
                            {
                                // A null result skips only this entry and the loop goes on. That
                                // includes a parsed type that does not implement IData, as well as
                                // a parse exception.
                                config = JsonUtility.FromJson(json, type) as IData;
                                if (config == null)
                                {
                                    LogManager.LogError("无法解析配置文件", name);
                                    continue;
                                }
                            }
                            catch (Exception ex)
                            {
                                LogManager.LogError("无法解析配置文件", name, ex);
                                continue;
                            }

                            _loadedData.Add(name, config);
                        }
                    });
            }

            //读取安装目录的首包config.db
            RTextAssetLoader.LoadToMemory(
                PathUtils.AllConfigFileResourcePath,
                false,
                (isOk, obj) =>
                {
                    // On failure this returns before binding, so the attributed fields keep
                    // whatever they held before ReInit.
                    if (!isOk || obj == null)
                    {
                        LogManager.LogError("读取解压配置文件失败:", PathUtils.AllConfigFileResourcePath);
                        return;
                    }

                    var unpacker = new ConfigUnPacker(obj);

                    unpacker.UnpackHead();

                    string name = null, json = null;
                    while (unpacker.UnPackSingleConfig(ref name, ref json))
                    {
                        // Skips names the update pack already supplied, so that copy wins. This
                        // relies on the update callback having run first.
                        if (_loadedData.ContainsKey(name))
                        {
                            continue;
                        }

                        if (!s_ConfigDefines.TryGetValue(name, out var type))
                        {
                            if (name.IndexOf("FuBen", StringComparison.Ordinal) == 0)
                            {
                                type = typeof(FuBenStageMapToolsData);
                            }
                            else
                            {
                                type = typeof(SceneConfig);
                            }
                        }

                        IData config;
                        try
                        {
                            config = JsonUtility.FromJson(json, type) as IData;
                            if (config == null)
                            {
                                LogManager.LogError("无法解析配置文件", name);
                                continue;
                            }
                        }
                        catch (Exception ex)
                        {
                            LogManager.LogError("无法解析配置文件", name, ex);
                            continue;
                        }

                        _loadedData.Add(name, config);
                    }

                    //绑定Attribute
                    Action<object, FieldInfo, ConfigAttribute> actionWithCustomAttribute = (fieldObject, filedInfo, attribute) =>
                    {
                        try
                        {
                            // A missing entry is logged, and the field is left unchanged rather
                            // than set to null.
                            if (!_loadedData.TryGetValue(attribute.Name, out IData configData) || configData == null)
                            {
                                LogManager.LogError("Can't read config ", attribute.Name);
                                return;
                            }

                            filedInfo.SetValue(fieldObject, configData);
                        }
                        catch (Exception ex)
                        {
                            // If a value's type does not fit the field, SetValue throws. The
                            // exception is caught and logged with the field type here, so the
                            // remaining fields still bind.
                            LogManager.LogError(filedInfo.FieldType, " json 文件有错, ", ex.ToString());
                        }
                    };
                    ReflectionUtils.ProcessMemberWithCustomAttribute(this, actionWithCustomAttribute);
                },
                //是否加密
                false);

            // These run once both loads have been started, whatever their outcome, and reread app
            // info and the server list from their own files. Their ?? fallbacks keep the prior
            // value when a file yields null.
            LoadPriority();
            LoadArchiveConfig();
        }

        /// <summary>
        /// Loads app info and runs its Init. If the info names a server list, PathUtils is pointed
        /// at that list's file, so a name "abc" becomes "abc.json". When the file yields null, the
        /// existing AppInfoConfig is kept, and if that is also null nothing else happens.
        /// </summary>
        public static void LoadPriority()
        {
            AppInfoConfig =
                JsonUtil.ImportFromJsonFullPath<AppInfoConfig>(PathUtils.AppInfoFilePath) ?? AppInfoConfig;
            if (null != AppInfoConfig)
            {
                //服务器列表文件
                AppInfoConfig.Init();

                var appServerList = AppInfoConfig.GetAppServerList();
                if (!string.IsNullOrEmpty(appServerList))
                {
                    PathUtils.SetServerList(appServerList + ".json");
                }
            }
        }

        // 服务器列表不能读取更新目录 重复读写 节省功能需求
        private void LoadArchiveConfig()
        {
            //服务器列表文件
            ServerListConfig =
                JsonUtil.ImportFromJsonFullPath<ServerListConfig>(PathUtils.ServerListFilePath) ??
                ServerListConfig;
            // Init is called without a null check, so a server list must come from either the file
            // or the earlier value.
            ServerListConfig.Init();
        }

        /// <summary>
        /// 主城的配置文件加载后方配置
        /// </summary>
        public IEnumerator LoadAffichey()
        {
            //服务器公告，应该锁直接区内置包内取，如果下载了，从服务器取, 老服没专门处理过直接从内置包内取的情况，主城目录会没有下载过公告，测试时注意
            PathUtils.AfficheFileName =
                ManagerMediator.ConfigManager.ServerListConfig.GetShowServerInfo(ManagerMediator.GameRecord.System
                    .LastServerId).AfficheName;
            // Looks for the affiche file in the archive directory, under the name taken from the
            // info of the last server used.
            PathUtils.AfficheFilePath = PathUtils.CombinePath(PathUtils.ArchivePath, PathUtils.AfficheFileName);
            //只有第一次加载这个配置才会触发，后面不会再去下载 新服大区/老服 自服的本地电服务器列表 只有第一次下载后才会更新
            if (!DownloadAffiches.Contains(PathUtils.AfficheFileName))
            {
                // The name is recorded before yielding, so a second run that starts during the
                // download does not fetch the same file again. ReInit clears this record.
                DownloadAffiches.Add(PathUtils.AfficheFileName);
                yield return UnitySingletonPersistent<DownloadManager>.Instance.DownloadAffiche();
            }

            //获取配置文件
            AfficheConfig =
                JsonUtil.ImportFromJsonFullPath<AfficheConfig>(PathUtils.AfficheFilePath) ?? AfficheConfig;
        }

        /// <summary>
        /// Looks up by pack name. A missing or null entry is logged and returns default(T). An
        /// entry of another type makes the cast throw InvalidCastException.
        /// </summary>
        public T GetConfig<T>(string name) where T : IData
        {
            if (!_loadedData.TryGetValue(name, out var config) || config == null)
            {
                LogManager.LogError("Can't read config ", name);
                return default(T);
            }

            return (T) config;
        }

        /// <summary>
        /// Resolves the name from T through s_ConfigDefines, so only registered types work.
        /// Unregistered or unloaded types give null without logging.
        /// </summary>
        public T GetConfig<T>() where T : IData
        {
            return (T) GetConfig(typeof(T));
        }

        public IData GetConfig(Type type)
        {
            if (!s_ConfigDefines.TryGetKey(type, out var name))
            {
                return null;
            }

            var config = _loadedData;
            if (!config.TryGetValue(name, out var data))
            {
                return null;
            }

            return data;
        }

        #endregion

        #region Private Class/Struct/Enum

        /// <summary>
        /// 配置项
        /// 加载config文件后 将自己对应的配置 赋值给自己用于简单的取值
        /// </summary>
        [AttributeUsage(AttributeTargets.Field)]
        class ConfigAttribute : Attribute
        {
            /// <summary>
            /// Key into _loadedData. It must equal the name under which the pack stores the config,
            /// for example "client_game" for ClientGameConfig.
            /// </summary>
            public readonly string Name;

            public ConfigAttribute(string name)
            {
                Name = name;
            }
        }

        #endregion
    }
}
