/*
 * Device-wide settings shared across accounts: the recently used server list, audio and quality
 * options, the last account name and per-server role summaries. GameRecord stores it as JSON under
 * one fixed key. Server selection reads the server list config through ManagerMediator, so
 * LastServerId depends on that config being loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
namespace com.bribevex.Common
{
    public class SystemSetting : JsonData
    {
        public const int MaxServerCount = 12;



        [SerializeField]
        private int _lastServerId;
        /// <summary>
        /// Returns the first id in ServerIds, most recent first, that still exists in the server
        /// list config and caches it; when none match, the cached value stays unless it is 0, which
        /// falls back to the config's first server, or -1 when there is none.
        /// </summary>
        public int LastServerId
        {
            get
            {
                if (ServerIds != null)
                {
                    foreach (int itemId in ServerIds)
                    {
                        if (ManagerMediator.ConfigManager.ServerListConfig.ExistId(itemId))
                        {
                            _lastServerId = itemId;
                            break;
                        }
                    }
                }
                if (_lastServerId == 0)
                    _lastServerId = GetDefaultServerID();
                return _lastServerId;
            }
        }

        public bool EnteredGame;

        /// <summary>
        /// Keeps ServerIds most recent first with at most MaxServerCount ids: an existing id moves
        /// to the front, and a new id on a full list evicts the oldest, e.g. [5,3] with 3 gives
        /// [3,5].
        /// </summary>
        public void SetServerIds(int id)
        {
            if (ServerIds == null)
            {
                ServerIds = new List<int>();
            }
            if (ServerIds.Contains(id))
            {
                ServerIds.Remove(id);
            }
            else if (ServerIds.Count >= MaxServerCount)
            {
                var last = ServerIds.Last();
                ServerIds.Remove(last);
            }
            ServerIds.Insert(0, id);

            com.bribevex.Context.UI.UIRedPointManager.Instance.Clear();//这个放在这样调用比较合理，不会丢失事件源
        }

        public List<int> ServerIds;
        public QualityLevel QualityLevel;
        public bool IsMusicOn;
        public string Name;
        public string IdCard;
        public int TodayOnlineTime;
        public long StopTime;
        public long EndTime;

        public int GetDefaultServerID()
        {
            var info = ManagerMediator.ConfigManager.ServerListConfig.GetFirstServer();
            if (info == null)
            {
                return -1;
            }
            else
            {
                return info.Id;
            }
        }

        [Serializable]
        public class AccountServerData
        {
            public string RoleName;
            public string RoleLevel;

            public AccountServerData(string roleName, string value)
            {
                RoleName = roleName;
                RoleLevel = value;
            }
        }
        public string LastAccount = string.Empty;
        public int PreLastServerId = -1;
        public AccountServerDataSerializableDictionary AccountServerInfoList = new AccountServerDataSerializableDictionary();
        public bool IsUploadLogFiles = true;
        public bool IsSoundEffectOn = true;
    }

}
