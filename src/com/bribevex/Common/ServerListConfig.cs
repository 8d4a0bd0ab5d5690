/*
 * Holds the server and group lists loaded as JSON data and decides which of them the client may
 * show. Init sorts the servers and builds lookups by Index, Id and group Id, so the lookup methods
 * need Init to have run on a non-null server list first. Visibility is worked out on every call
 * from the app version, the debug flag and the package name, and the AllShowInfos and
 * AllGroupServerDic getters rebuild shared collections from those checks each time they are read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.nativecode;
using UnityEngine;
namespace com.bribevex.Common {
	[Serializable]
	public class ServerListConfig : JsonData {
		/// <summary>
		/// One server entry. Index and Id key the lookups, Weight and Index set the sort order,
		/// State and IsShow decide visibility, Group picks its bucket, and Hot == 0 also puts it in
		/// the recommended bucket.
		/// </summary>
		[Serializable]
		public class ServerInfo {
			public int Index;
			public string Name;
			public int Id;
			public int ToId;
			public string IP;
			public int Port;
			public int Zone;
			public int Weight;
			public int State;
			public int Hot;
			public int IsShow;
			public string AfficheName;
			public int Group;
		}
		[Serializable]
		public class GroupInfo {
			public int Id;
			public string Name;
		}
		public static int NextState = 2;
		// 次世代推荐认证服
		public static int NextGroupIndex = 1001;
		// 次世代分组
		public static int CsIndex = 1000;
		// 次世代分组
		public static int TuiJianIndex = 2001;
		// 推荐分组
		public static int ZuiJinIndex = 2000;
		// 最近登录
		[SerializeField]
		private List<ServerInfo> _infos;
		[SerializeField]
		private List<GroupInfo> _groups;
		/// <summary>
		/// Built once by TouchDict. When an Index or Id repeats, the entry that comes first in
		/// sorted order, the one with higher weight, is kept.
		/// </summary>
		private IDictionary<int,ServerInfo> _indexInfoDict;
		private IDictionary<int,ServerInfo> _idInfoDict;
		private Dictionary<int,List<ServerInfo>> _groupServerDic;
		private IDictionary<int,GroupInfo> _idGroupDict;
		private List<ServerInfo> _allShowInfos;
		public Dictionary<int,List<ServerInfo>> AllGroupServerInfoDic;
		/// <summary>
		/// Each read clears and refills the same list, so a list returned earlier changes as well.
		/// </summary>
		public List<ServerInfo> AllShowInfos {
			get {
				if (_allShowInfos != null) {
					_allShowInfos.Clear();
				}
				else {
					_allShowInfos = new List<ServerInfo>();
				}
				foreach (var info in _infos) {
					if (IsShowServerInfo(info)) {
						_allShowInfos.Add(info);
					}
  				}
				return _allShowInfos;
			}
		}

		public bool IsShowServerInfo(ServerInfo serverInfo) {
			if (serverInfo == null) { return false; }
			var isNext       = ConfigManager.AppInfoConfig.IsNextVersion();
			var isShowServer = false;
			var isDebug      = false;
			isDebug = ChannelSDK.AllSDKManager.IsDebug;
			// When the package name matches this literal, every server is shown. Otherwise a
			// next-version build shows only servers whose State equals NextState (2), a debug
			// build shows all, and other builds show those with IsShow == 1.
			if (!("cn.word.idiom".Equals(NativeCodeGlobalInterface.GetPackageName()))) {
				if (isNext) {
					isShowServer = isNext && serverInfo.State == NextState;
				} else if (isDebug) {
					isShowServer = true;
				} else {
					isShowServer = serverInfo.IsShow == 1;
				}
			} else {
				isShowServer = true;
			}
			return isShowServer;
		}

		public ServerInfo GetServerById(int id) {
			// Ids that are unknown and ids of hidden servers both give null after a warning.
			if (!ExistId(id)) {
				LogManager.LogWarning("GetServerById _idInfoDict  not id , ", id);
				return null;
			}
			return _idInfoDict[id];
		}

		public ServerInfo GetFirstServer() {
			var allInfos = AllShowInfos;
			if (allInfos != null && allInfos.Count > 0) {
				return allInfos[0];
			}
			return null;
		}

		public ServerInfo GetShowServerInfo(int serverId) {
			// Falls back to the first visible server, which is still null when none is visible.
			return  GetServerById(serverId) ?? GetFirstServer();
		}

		public bool ExistIndex(int index) {
			return _indexInfoDict.ContainsKey(index) && IsShowServerInfo(_indexInfoDict[index]);
		}

		public bool ExistId(int id) {
			return _idInfoDict.ContainsKey(id) && IsShowServerInfo(_idInfoDict[id]);
		}

		public void Init() {
			TouchDict();
		}

		private void TouchDict() {
			// Runs only once: an index dictionary that already exists, or a null server list,
			// makes the call return.
			if (_indexInfoDict != null || _infos == null) { return; }
			// Sorts in place by Weight descending, then Index ascending: weights 5 and 9 put 9
			// first, and two servers at weight 5 with Index 7 and 3 put 3 first.
			_infos.Sort((ServerInfo a, ServerInfo b) => {
					return a.Weight != b.Weight
						? b.Weight.CompareTo(a.Weight)
						: a.Index.CompareTo(b.Index);
				});
			_indexInfoDict = new Dictionary<int,ServerInfo>();
			_idInfoDict = new Dictionary<int,ServerInfo>();
			foreach (var item in _infos) {
				if (!_indexInfoDict.ContainsKey(item.Index)) {
					_indexInfoDict.Add(item.Index, item);
				}
				if (!_idInfoDict.ContainsKey(item.Id)) {
					_idInfoDict.Add(item.Id, item);
				}
			}
			// With no group list, the group lookups stay null.
			if (_groups != null) {
				_groupServerDic = new Dictionary<int,List<ServerInfo>>();
				_idGroupDict = new Dictionary<int,GroupInfo>();
				foreach (var item in _groups) {
					if (!_groupServerDic.ContainsKey(item.Id)) {
						_groupServerDic.Add(item.Id, new List<ServerInfo>());
					}
					if (!_idGroupDict.ContainsKey(item.Id)) {
						_idGroupDict.Add(item.Id, item);
					}
				}
			}
		}

		public GroupInfo GetGroupInfoById(int id) {
			if (!_idGroupDict.ContainsKey(id)) {
				LogManager.LogWarning("GetGroupInfoByIndex _idGroupDict  not id , ", id);
				return null;
			}
			return _idGroupDict[id];
		}

		/// <summary>
		/// Rebuilds the shared dictionary on each read. The first two groups in list order always
		/// get a bucket, and later groups get one only when IsShowGroupInfo allows it.
		/// </summary>
		public Dictionary<int,List<ServerInfo>> AllGroupServerDic {
			get {
				if (AllGroupServerInfoDic != null) {
					AllGroupServerInfoDic.Clear();
				}
				else {
					AllGroupServerInfoDic = new Dictionary<int,List<ServerInfo>>();
				}
				for (int i = 0; i < _groups.Count; i++) {
					var item = _groups[i];
					if (i < 2) {
						AllGroupServerInfoDic.Add(item.Id, new List<ServerInfo>());
					}
					else if (IsShowGroupInfo(item.Id)) {
						AllGroupServerInfoDic.Add(item.Id, new List<ServerInfo>());
					}
				}
				foreach (var info in _infos) {
					if (IsShowServerInfo(info)) {
						// A visible server whose group has no bucket gets a new bucket of its own.
						if (AllGroupServerInfoDic.ContainsKey(info.Group)) {
							AllGroupServerInfoDic[info.Group].Add(info);
						} else {
							LogManager.LogWarning("_allGroupServerDic not have : " + info.Group);
							AllGroupServerInfoDic.Add(info.Group, new List<ServerInfo> { info });
						}
						// A Hot == 0 server also goes into the TuiJianIndex (2001) bucket, so it
						// is listed twice.
						if (info.Hot == 0) {
							if (!AllGroupServerInfoDic.ContainsKey(TuiJianIndex)) {
								AllGroupServerInfoDic.Add(TuiJianIndex, new List<ServerInfo>());
							}
							AllGroupServerInfoDic[TuiJianIndex].Add(info);
						}
					}
  				}
				return AllGroupServerInfoDic;
			}
		}

		public bool IsShowGroupInfo(int index) {
			// -1 is never shown. Outside the matching package, a next-version build shows only
			// NextGroupIndex (1001), a debug build shows all, and other builds hide 1001 and
			// CsIndex (1000).
			if (index == -1) { return false; }
			var isNext        = ConfigManager.AppInfoConfig.IsNextVersion();
			var isShowGroup   = false;
			var isDebug       = false;
			isDebug = ChannelSDK.AllSDKManager.IsDebug;
			if (!("cn.word.idiom".Equals(NativeCodeGlobalInterface.GetPackageName()))) {
				if (isNext) {
					isShowGroup = isNext && index == NextGroupIndex;
				} else if (isDebug) {
					isShowGroup = true;
				} else {
					isShowGroup = index != NextGroupIndex && index != CsIndex;
				}
			} else {
				isShowGroup = true;
			}
			return isShowGroup;
		}
	}
}
