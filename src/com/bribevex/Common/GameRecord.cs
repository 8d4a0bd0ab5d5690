/*
 * Keeps the local save data in three layers (system-wide, per-account and per-role settings), each
 * serialized to JSON and stored as a string through PlayerPrefsSystem. System settings live under
 * a fixed key, account settings under the account name held in System.LastAccount, and role
 * settings under the role id as text. The constructor loads the system layer, while the account
 * and role layers load lazily on first access. Save writes all three layers, and each layer skips
 * itself while its key is still unknown.
 */
using UnityEngine;
using com.bribevex.Context.UI;
using com.bribevex.Common;
namespace com.bribevex.Common
{
	public class GameRecord
	{
		public SystemSetting System
		{
			get
			{
				if (_system == null)
				{
					LoadSystem();
				}
				return _system;
			}
		}
		public AccountSetting Account
		{
			get
			{
				// Only loads once _system exists, because the account's storage key comes from
				// System.LastAccount; before that it returns null.
				if (_account == null      && _system != null )
				{
					LoadAccount(System.LastAccount);
				}
				return _account;
			}
		}
		public RoleSetting Role
		{
			get
			{
				if (_role == null)
				{
					LoadRole();
				}
				return _role;
			}
		}

		public long RoleId
		{
			get { return _roleId; }
			set
			{
				_roleId = value;
				// Setting the id reloads at once, replacing in-memory role data with whatever is
				// stored under the new id.
				LoadRole();
			}
		}
		/// <summary>
		/// -1 means no role is selected, and both LoadRole and SaveRole stop early on it.
		/// </summary>
		long _roleId = -1;

		const string _systemSettingKey = "SystemSetting";


		SystemSetting _system;
		AccountSetting _account;
		RoleSetting _role;

		public GameRecord()
		{
			Load();
		}

		void Load()
		{
			LoadSystem();
		}

		public void SaveAccoundInfo(string account, string password)
		{
			SaveAccoundInfo(account, password, _account.LastChannel, _account.SDKData);
		}

		public void SaveAccoundInfo(string account, string password, string channelID, SDKData sDKData)
		{
			if (string.IsNullOrEmpty(account))
			{
				return;
			}

			if (_system == null)
			{
				LoadSystem();
			}

			// A different account drops the cached account so the new one loads below, reloads an
			// already loaded role, and clears the UI red points.
			if (System.LastAccount != account)
			{
				System.LastAccount = account;
				_account = null;
				if (_role != null)
				{
					LoadRole();
				}
				Singleton<UIRedPointManager>.Instance.Clear();
			}

			if (_account == null)
			{
				LoadAccount(account);
			}

			_account.LastPassword = password;
			_account.LastChannel = channelID;
			_account.SDKData = sDKData;
			Save();
		}

		public void Save()
		{
			SaveSystem();
			SaveAccount();
			SaveRole();
		}

		public void LoadSystem ()
		{
			var json = Load(_systemSettingKey);
			_system = string.IsNullOrEmpty(json) ? null : JsonUtil.ImportFromJsonContent(json, typeof(SystemSetting)) as SystemSetting;
			_system = _system ?? new SystemSetting();
		}

		public void SaveSystem()
		{
			if (_system == null) return;
			Save(_systemSettingKey, JsonUtil.ToJson(_system, false));
		}

		public void LoadAccount(string account)
		{
			var json   = Load(account);
			_account = string.IsNullOrEmpty(json) ? null : JsonUtil.ImportFromJsonContent(json, typeof(AccountSetting)) as AccountSetting;
			_account = _account ?? new AccountSetting();
		}

		public void SaveAccount()
		{
			// Nothing is written until an account name is known, since that name is the storage
			// key.
			if (_account == null || _system == null || string.IsNullOrEmpty(_system.LastAccount)) return;
			Save(_system.LastAccount, JsonUtil.ToJson(_account, false));
		}

		void LoadRole()
		{
			if (_role == null)
			{
				_role = new RoleSetting();
			}

			// With no role id, _role keeps the empty or previous object instead of being loaded.
			if (_roleId == -1)
			{
				LogManager.LogError("LoadRole _roleId is invalid!");
				return;
			}

			var json = Load(_roleId.ToString());
			if (!string.IsNullOrEmpty(json))
			{
				_role = JsonUtil.ImportFromJsonContent(json, typeof(RoleSetting)) as RoleSetting;
			}
			else
			{
				_role = new RoleSetting();
			}            
		}

		public void SaveRole()
		{
			if (_roleId == -1)
			{
				LogManager.Log("SaveRole _roleId is invalid!（可能调用时机太早）");
				return;
			}

			if (_role == null) return;
			Save(_roleId.ToString(), JsonUtil.ToJson(_role, false));
		}

		string Load(string key)
		{
			return Singleton<PlayerPrefsSystem>.Instance.GetString(key);
		}

		void Save(string sKey, string sValue)
		{
			Singleton<PlayerPrefsSystem>.Instance.SetString(sKey, sValue);
		}

		/// <summary>
		/// Updates or adds the role name and level shown for a server, then persists only the
		/// system layer.
		/// </summary>
		public void SetSystemSettingPlayerInfo(int lastServerId, string playerName = "", string playerLevel = "")
		{
			if (ManagerMediator.GameRecord.System.AccountServerInfoList.ContainsKey(lastServerId))
			{
				ManagerMediator.GameRecord.System.AccountServerInfoList[lastServerId].RoleName = playerName;
				ManagerMediator.GameRecord.System.AccountServerInfoList[lastServerId].RoleLevel = playerLevel;
			}
			else
			{
				ManagerMediator.GameRecord.System.AccountServerInfoList.Add(lastServerId, new SystemSetting.AccountServerData(playerName, playerLevel));
			}
			SaveSystem();
		}
	}
}
