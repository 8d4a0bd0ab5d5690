/*
 * Keeps scene state: the current scene id and its table template, the preload flags, the loading
 * screen options, the names of preloaded prefab pools, and a list of opened scenes with their UI
 * names. Setting the current id also looks up the template, and the scene type is read from that
 * template. The loading view reads NextIsNotResetScrollValue, and the hide command reads
 * NextLoadingCloseDelayTime and resets it.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Scene
{
	public class SceneModel : Singleton<SceneModel>, IModelSingleton
	{
		// 存储打开的场景
		public readonly List<OpenedSceneData> OpenedScenes = new List<OpenedSceneData>();

		/// <summary>
		/// Saved UI layout of one opened scene: its id, its full-screen UI names and, under each UI
		/// name key, that key's popup names.
		/// </summary>
		public class OpenedSceneData
		{
			public SceneId SceneId = TypeUtils.GetEnumInvalid<SceneId>();
			public List<UIDefine.Name> FullScreenUINames;
			public readonly Dictionary<UIDefine.Name, List<UIDefine.Name>> PopupUINames = new Dictionary<UIDefine.Name, List<UIDefine.Name>>();

			/// <summary>
			/// Returns null when given null; otherwise it fills the same instance and returns it.
			/// PopupUINames must not already hold any incoming key, because Dictionary.Add throws
			/// on a duplicate.
			/// </summary>
			public static OpenedSceneData SetValue(OpenedSceneData openedSceneData, SceneId sceneId,
				List<UIDefine.Name> fullScreenUINames,
				Dictionary<UIDefine.Name, List<UIDefine.Name>> popupUINames)
			{
				if (openedSceneData == null)
				{
					return null;
				}
				openedSceneData.SceneId = sceneId;
				openedSceneData.FullScreenUINames = fullScreenUINames.ToList(null);
				foreach (KeyValuePair<UIDefine.Name, List<UIDefine.Name>> pair in popupUINames)
				{
					openedSceneData.PopupUINames.Add(pair.Key, pair.Value.ToList(null));
				}
				return openedSceneData;
			}

			/// <summary>
			/// Appends to the caller's collections instead of replacing them. FullScreenUINames
			/// must be set first, for example by SetValue, and popupUINames must not already hold
			/// any stored key.
			/// </summary>
			public void GetValue(List<UIDefine.Name> fullScreenUINames,
				Dictionary<UIDefine.Name, List<UIDefine.Name>> popupUINames)
			{
				foreach (var name in this.FullScreenUINames)
				{
					fullScreenUINames.Add(name);
				}
				foreach (KeyValuePair<UIDefine.Name, List<UIDefine.Name>> pair in this.PopupUINames)
				{
					popupUINames.Add(pair.Key, pair.Value.ToList(null));
				}
			}
		}

		private SceneId _currentSceneId;
		public SceneId CurrentSceneId
		{
			get { return this._currentSceneId; }
			set
			{
				this._currentSceneId = value;
				// The id is cast to int and used as the row key of the scene table.
				this.Template = ManagerMediator.DataManager.GetTableData<TableTemplateScene>((int)this._currentSceneId);
			}
		}
		public SceneType CurrentSceneType
		{
			get 
			{
				// With no template, for example before any id is set, the invalid enum value is
				// returned.
				return this.Template == null ? TypeUtils.GetEnumInvalid<SceneType>() : this.Template.SceneType;
			}
		}
		public bool IsChangeScene { get; set; }
		
		public TableTemplateScene Template { get; private set; }

		public TaskQueue LoadSceneTaskQueue { get; set; }

		public bool IsPreloadSceneComplete { get; set; }
		public bool IsPreloadOtherComplete { get; set; }
		public bool IsPreloadComplete
		{
			get { return this.IsPreloadSceneComplete && this.IsPreloadOtherComplete; }
		}

		public bool IsFirstEnterScene { get; set; }

		public float NextLoadingCloseDelayTime;
		public bool NextIsNotResetScrollValue;
		
		// 预加载过的预制体池
		public readonly Dictionary<string, bool> PreloadedPrefabPools = new Dictionary<string, bool>();

		public void Init()
		{
			// This writes the backing field directly, so Template is left as it was.
			this._currentSceneId = TypeUtils.GetEnumInvalid<SceneId>();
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

		public void OnHumanLogin()
		{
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
		
		public void UsePreloadedPrefabPool(string prefabPoolName)
		{
			// Has the same effect as setting the entry through the indexer: a known name is set
			// back to true and a new name is added.
			if (this.PreloadedPrefabPools.ContainsKey(prefabPoolName))
			{
				this.PreloadedPrefabPools[prefabPoolName] = true;
			}
			else
			{
				this.PreloadedPrefabPools.Add(prefabPoolName, true);
			}
		}
	}
}
