/*
 * Singleton login state, plus the queries the login screens use to list servers. Init starts a
 * background download whose success decides IsGuangBoShow. The server queries read group and
 * server config and drop servers the config hides. They pair each remaining server with the
 * account's saved role name and level when the local game record has one. GotoLogin runs the three
 * human-login hooks on each model in ContextUtils.AllModelSingletons and opens the hall UI. Two
 * seconds later it checks whether a forced app update is required.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using static com.bribevex.Common.ServerListConfig;
using static com.bribevex.Common.SystemSetting;
using UnityEngine;
using UnityEngine.Networking;

namespace com.bribevex.Context.Game.Login
{
    using UI = com.bribevex.Context.UI;
    public class LoginModel : Singleton<LoginModel>, IModelSingleton
    {
        public SDKData       SDKData;
        public string        AccountId;
        public string        Password;
        public int           ServerId;
        public int           ServerToId;
        public string        Channel;
        public string        AppId;
        public bool          IsLoginSDK;
        /// <summary>
        /// Set to false whenever Init runs. It becomes true only when the download finishes without
        /// an error.
        /// </summary>
        public bool          IsGuangBoShow;
        /// <summary>
        /// OnHumanLogin clears this flag. Nothing in this class sets it to true.
        /// </summary>
        public bool          IsShowGongGaoAlready;
        public string        ip;
        public  string         Stamp           = "";
        public  LoginLogic     LoginLogicId = LoginLogic.Default;
        /// <summary>
        /// Each call resets IsGuangBoShow and starts a new download.
        /// </summary>
        public void Init()
        {
            CheckIsAfficheShow();
        }

        public void Clear()
        {
        }

        public void OnLoadData()
        {
        }

        public void OnHumanLoginBefore()
        {
        }

        /// <summary>
        /// GotoLogin calls this between OnHumanLoginBefore and OnHumanLoginAfter, so the flag reads
        /// false for the new login.
        /// </summary>
        public void OnHumanLogin()
        {
            IsShowGongGaoAlready = false;
        }

        public void OnHumanLoginAfter()
        {
        }

        public void AfterEnterHallScene()
        {
        }

        public void Tick(float deltaTimeInSecond)
        {
        }

        /// <summary>
        /// Uses AllGroupServerInfoDic and falls back to AllGroupServerDic only when the first is
        /// null. Both are keyed by group id.
        /// </summary>
        public Dictionary<int, List<ServerInfo>> GetLoginChooseGroupData()
        {
            return ManagerMediator.ConfigManager.ServerListConfig.AllGroupServerInfoDic
                ?? ManagerMediator.ConfigManager.ServerListConfig.AllGroupServerDic;
        }

        /// <summary>
        /// Picks a group by position, not by id. With 3 groups, index 3 or more returns null, and
        /// index 1 gives the group info for the second key.
        /// </summary>
        public GroupInfo GetLoginChooseGroupData(int index)
        {
            if (GetLoginChooseGroupData().Count <= index)
            {
                return null;
            }

            // The key list is rebuilt on every call, so position follows the order in which the
            // dictionary's keys are listed.
            var id = ContainerUtils.ToList<int>(GetLoginChooseGroupData().Keys, null)[index];
            return ManagerMediator.ConfigManager.ServerListConfig.GetGroupInfoById(id);
        }

        /// <summary>
        /// An unknown group id yields an empty list. Hidden servers are dropped, so the result can
        /// be shorter than the group.
        /// </summary>
        public List<LoginChooseServerData> GetLoginChooseServerDataList(int groupId)
        {
            var result = new List<LoginChooseServerData>();
            var dic    = GetLoginChooseGroupData();
            if (!dic.ContainsKey(groupId))
            {
                return result;
            }

            foreach (var serverInfo in dic[groupId])
            {
                var serverData = GetLoginChooseServerDataById(serverInfo.Id);
                if (serverData != null)
                {
                    result.Add(serverData);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Like the group overload but takes explicit ids. Null gives an empty list, order follows
        /// the given ids, duplicate ids give duplicate entries, and hidden servers are skipped.
        /// </summary>
        public List<LoginChooseServerData> GetLoginChooseServerDataList(List<int> serverIds)
        {
            var result = new List<LoginChooseServerData>();
            if (serverIds == null)
            {
                return result;
            }

            foreach (var serverId in serverIds)
            {
                var serverData = GetLoginChooseServerDataById(serverId);
                if (serverData != null)
                {
                    result.Add(serverData);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null when the config hides the server. Otherwise the entry is filled from the
        /// account's saved role on that server. Without a saved role it is marked IsHaveData false,
        /// with an empty name and the level "0".
        /// </summary>
        public LoginChooseServerData GetLoginChooseServerDataById(int serverId)
        {
            var serverInfo = ManagerMediator.ConfigManager.ServerListConfig.GetServerById(serverId);
            if (!ManagerMediator.ConfigManager.ServerListConfig.IsShowServerInfo(serverInfo))
            {
                return null;
            }

            if (!ManagerMediator.GameRecord.System.AccountServerInfoList.ContainsKey(serverId))
            {
                return new LoginChooseServerData()
                {
                    ServerInfo = serverInfo,
                    IsHaveData = false,
                    PlayerName = string.Empty,
                    PlayerLevel = 0.ToString()
                };
            }

            var accountServerData = ManagerMediator.GameRecord.System.AccountServerInfoList[serverId];
            return new LoginChooseServerData()
            {
                ServerInfo = serverInfo,
                IsHaveData = true,
                PlayerName = accountServerData.RoleName,
                PlayerLevel = accountServerData.RoleLevel,
            };
        }

        /// <summary>
        /// The flag is reset before the coroutine starts, so it reads false while the download is
        /// in flight.
        /// </summary>
        private void CheckIsAfficheShow()
        {
            IsGuangBoShow = false;
            // Init returns before the download completes.
            ContextEntranceUtils.StaticStartCoroutine(DownloadGuangBo());
        }

        /// <summary>
        /// Waits for the WWW request to finish. The downloaded body is not kept; only whether an
        /// error occurred is used.
        /// </summary>
        private IEnumerator DownloadGuangBo()
        {
            var request = new WWW(PathUtils.GuangBoDownloadUrl);
            yield return request;
            IsGuangBoShow = request.error == null;
        }

        public void GotoLogin()
        {
            // For each model the order is Before, Login, After, and one model runs all three
            // before the next model starts.
            foreach (var perModel in ContextUtils.AllModelSingletons)
            {
                perModel.OnHumanLoginBefore();
                perModel.OnHumanLogin();
                perModel.OnHumanLoginAfter();
            }
            Singleton<UI.UISignalManager>.Instance.OpenUISignal.Dispatch(new UI.OpenUICommand.CommandParam()
            {
                UIName = UI.UIDefine.Name.SharpPuzzleHall,
            });
            // The update check is queued to run 2 seconds after the hall UI open is dispatched.
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                CheckInstall();
            }, 2f, null);
        }

        private void CheckInstall()
        {
            // On a forced update the message box's first callback opens the app download URL and
            // its second quits the app. The download info from config is passed as the last
            // argument.
            if (IsRenewInstall())
            {
                Singleton<UI.UISignalManager>.Instance.OpenMessageBoxSignal.Dispatch(new UI.OpenMessageBoxCommand.CommandParam(
                                                                  MessageBoxDictType.MessageBox3, () =>
                                                                  {
                                                                      Application.OpenURL(ConfigManager
                                                                                          .AppInfoConfig
                                                                                          .GetAppDownloadUrl());
                                                                  }, () =>
                                                                  {
                                                                      Application.Quit();
                                                                  }, null,
                                                                  ConfigManager.AppInfoConfig
                                                                                 .GetAppDownloadInfo()));
            }
        }

        /// <summary>
        /// True only when three things hold: the running version number is below the configured
        /// one, the config forces the update, and the build is not a debug build. For example, 5
        /// &lt; 6 with force on is true in a release build and false in a development build or the
        /// editor.
        /// </summary>
        private bool IsRenewInstall()
        {
            var trueVersion = Common.Version.GetVersionNum();
            var newVersion  = ConfigManager.AppInfoConfig.GetAppVersion();
            var isForce     = ConfigManager.AppInfoConfig.IsForceUpdate();

            LogManager.LogWarning(trueVersion + "  " + newVersion + "   " + isForce);
            return trueVersion < newVersion && isForce && !Debug.isDebugBuild;
        }

        /// <summary>
        /// One row of the server chooser: the server config, plus the account's role name and level
        /// on that server when IsHaveData is true.
        /// </summary>
        public class LoginChooseServerData
        {
            public ServerInfo ServerInfo;
            public bool       IsHaveData;
            public string     PlayerName;
            public string     PlayerLevel;
        }
        
        public enum LoginLogic
        {
            YiJie = 27,
            WX = 41,
            QQ = 58,
            Default = 113,
        }
    }
}
