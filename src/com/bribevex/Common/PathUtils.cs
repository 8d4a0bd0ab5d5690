/*
 * Defines the game's file locations and the helpers that convert between path forms and work on
 * directories. Fixed locations are static fields built from Unity's persistentDataPath, dataPath
 * and streamingAssetsPath, or getters that rebuild their string on every read; both join their
 * pieces through CombinePath, which emits forward slashes. The converters move a path between four
 * forms: full disk paths, Assets-relative paths, Resources-relative load paths and paths under the
 * versioned download archive. The directory helpers share IsDirectory as their guard: the listing
 * and bulk-delete ones log a non-directory through LogManager and stop early, while copy, move and
 * delete return silently when the source is missing.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

using Application = UnityEngine.Application;

namespace com.bribevex.Common
{
	/// <summary>
	/// Static fields are initialised in textual order before the static constructor runs, so every
	/// readonly field built from another (TempPath from PersistentDataPath, the archive paths from
	/// ArchivePath) must stay below the field it reads; above it, it would read null, CombinePath
	/// would throw and the whole type would fail to initialise.
	/// </summary>
	public static class PathUtils
	{
		/// <summary>
		/// Read once at type initialisation; every persistent location below, including the archive
		/// folder the static constructor creates, is built on this value.
		/// </summary>
		public static readonly string PersistentDataPath = Application.persistentDataPath;
		/// <summary>
		/// CombinePath adds the separator, e.g. a persistent path "/data/p" gives "/data/p/temp";
		/// neither this folder nor GameRecordPath is created here.
		/// </summary>
		public static readonly string TempPath = CombinePath(PersistentDataPath, "temp");
		public static readonly string GameRecordPath = CombinePath(PersistentDataPath, "GameRecord");

		public static readonly string SharePath = CombinePath(PersistentDataPath, "Share");//2.0框架新增文件夹，以免影响原有的路径操作

		public const string AssetsName = "Assets";
		private const string ResourcesName = "Resources";
		private const string StreamingAssetsName = "StreamingAssets";
		public static readonly string AssetsPath = Application.dataPath;
		/// <summary>
		/// Appends "!assets" straight onto dataPath with no separator and without CombinePath, so
		/// it keeps whatever slashes dataPath has.
		/// </summary>
		public static readonly string StreamingAssetsPath = Application.dataPath + "!assets";
		/// <summary>
		/// Ends with the platform separator so GetStreamingAssetsBundlePath can strip it as a
		/// prefix and be left with a remainder that has no leading separator.
		/// </summary>
		public static readonly string StreamingAssetsWWWPath = Application.streamingAssetsPath + Path.DirectorySeparatorChar;

		public static string RootPath
		{
			get
			{
				// Climbs one level above Assets, or two when dataPath contains "Shell" anywhere,
				// since this is a plain substring test. The text is not normalised: dataPath
				// "/proj/Assets" gives "/proj/Assets/../", and BuildPackageDataFilePath appends to
				// that.
				return AssetsPath.Contains("Shell") ? CombinePath(AssetsPath, "../../") : CombinePath(AssetsPath, "../");
			}
		}

		#region [.Resources路径.]
		/// <summary>
		/// Prefix that GetResourcePathFromAssetPath and GetResourcePathFromAssetPathWithExtension
		/// test for and cut off; it is 16 characters, so "Assets/Resources/UI/a.png" leaves
		/// "/UI/a.png" before the leading slash is trimmed.
		/// </summary>
		public const string ResourcesAssetPath = "Assets/Resources";
		public const string ScenesAssetPath = "Assets/Scenes";
		/// <summary>
		/// The constants and getters in this region are relative to a Resources folder, with no
		/// leading slash, so they can be handed to GetFullPathFromResourcePath or
		/// GetAssetPathFromResourcePath.
		/// </summary>
		public const string BytesResourcePath = "Bytes";
		public const string ConfigsResourcePath = "Configs";//路径 Asset/Resources/Configs
		public const string AudiosResourcePath = "Audios";//路径 Asset/Resources/Audios
		public const string DatabasesResourcePath = "Databases";//路径 Asset/Resources/Databases

        /// <summary>
        /// Getters like this one recompute their string on each read rather than caching it; this
        /// one yields "Configs/UIs".
        /// </summary>
        public static string UIConfigsResourcePath { get { return CombinePath(ConfigsResourcePath, "UIs"); } }//路径 Asset/Resources/Configs/UIs
		public static string SceneConfigsResourcePath { get { return CombinePath(ConfigsResourcePath, "Scenes"); } }//路径 Asset/Resources/Configs/Scenes
		public static string FuBenConfigsResourcePath { get { return CombinePath(ConfigsResourcePath, "FuBen"); } }//路径 Asset/Resources/Configs/FuBen
		public static string BeginnerGuideFirstBattleRecordResourcePath { get { return CombinePath(BytesResourcePath, "BeginnerGuideFirstBattleRecord.bytes"); } }//2.0战斗回放改变，路径 Asset/Resources/Bytes/BeginnerGuideFirstBattleRecord.bytes
		public static string BeginnerGuideBattleSecondRecordResourcePath { get { return CombinePath(BytesResourcePath, "BeginnerGuideSecondBattleRecord.bytes"); } }//2.0战斗回放改变，路径 Asset/Resources/Bytes/BeginnerGuideSecondBattleRecord.bytes
		public static string ZJMonsterBattleRecordResourcePath { get { return CombinePath(BytesResourcePath, "ZJMonsterBattleRecord.bytes"); } }//2.0战斗回放改变，路径 Asset/Resources/Bytes/ZJMonsterBattleRecord.bytes
        public static string ZhenYingJunTunBattleRecordResourcePath { get { return CombinePath(BytesResourcePath, "ZhenYingJunTunBattleRecord.bytes"); } }//2.0战斗回放改变，路径 Asset/Resources/Bytes/ZhenYingJunTunBattleRecord.bytes
		#endregion

		/// <summary>
		/// Bare file name; AppInfoFilePath puts it directly under ArchivePath, not under the
		/// versioned DownloadArchivePath.
		/// </summary>
		public const string AppInfoName = "appinfo.json";
        public const string PatchVersionName = "patchversion.json";

        /// <summary>
        /// 公共列表路径
        /// </summary>
        public static readonly string PublicTableFileResourcePath = CombinePath(BytesResourcePath, "PublicTableData.bytes");//路径 Asset/Resources/Bytes/PublicTableData.bytes
        /// <summary>
        /// 客户端列表路径
        /// </summary>
        public static readonly string ClientTableFileResourcePath = CombinePath(BytesResourcePath, "ClientTableData.bytes");//路径 Asset/Resources/Bytes/ClientTableData.bytes
        /// <summary>
        /// 语言列表路径
        /// </summary>
        public static readonly string LanguageTableFileResourcePath = CombinePath(BytesResourcePath, "LanguageTableData.bytes");//路径 Asset/Resources/Bytes/LanguageTableData.bytes
        /// <summary>
        /// 所以配置文件路径
        /// </summary>
        public static readonly string AllConfigFileResourcePath = CombinePath(BytesResourcePath, "AllConfigData.bytes");//路径 Asset/Resources/Bytes/AllConfigData.bytes
		/// <summary>
		/// 外存outside存储路径
		/// </summary>
		public static readonly string ArchivePath = CombinePath(PersistentDataPath, "archive");//路径 PersistentDataPath/archive
		/// <summary>
		/// AppInfo文件格式
		/// {
		///		latestVersion : 存档版本路径的最新版本
		///		cdnurl : 本次版本的存档urlbase("http://192.168.0.123/{platform}")
		/// }
		/// </summary>
		public static readonly string AppInfoFilePath = CombinePath(ArchivePath, AppInfoName);//路径 ArchivePath/appinfo.json
        /// <summary>
        /// Unlike the readonly fields, this and the name/path pairs below are plain mutable
        /// statics. Each path is computed once from its name during type initialisation, so
        /// reassigning a name such as AfficheFileName later leaves its path unchanged; only
        /// SetServerList updates a name and its path together. DownloadArchivePath and the
        /// update-table, update-config and patch-code paths sit in a folder named by
        /// Version.GetAndroidAppVersion() under ArchivePath, keeping each app version's downloads
        /// in their own folder.
        /// </summary>
        public static string PatchVersionPath = CombinePath(ArchivePath, PatchVersionName);
        /// <summary>
        /// 存档路径版本路径
        /// </summary>
		public static readonly string DownloadArchivePath = CombinePath(ArchivePath, Version.GetAndroidAppVersion());//路径 ArchivePath/{appVersion}
		//公告文件名
		public static string AfficheFileName = "affiche.json";//公告文件名
		//跳过登陆公告文件名
		public const string AfficheAfterLoginFileName = "afficheAfterLogin.json";
		//公告文件下载地址
		public static string AfficheFilePath = CombinePath(ArchivePath, AfficheFileName);
		//跳过登陆公告文件下载地址
		public static readonly string AfficheAfterLoginFilePath = CombinePath(ArchivePath, AfficheAfterLoginFileName);
		//服务器列表文件名
		public static string ServerListFileName = "serverlist.json";//服务器列表文件名
		//服务器列表文件下载地址
		public static string ServerListFilePath = CombinePath(ArchivePath, ServerListFileName);
		//更新表文件名
		public static string UpdateTableDataName = "updatetable.bytes";//更新表文件名
		//更新表文件下载地址
		public static string UpdateTableDataPath = CombinePath(ArchivePath, Version.GetAndroidAppVersion(), UpdateTableDataName);
		//更新配置文件名
		public static string UpdateConfigName = "updateconfig.bytes";//更新配置文件名
		//更新配置文件下载地址
		public static string UpdateConfigPath = CombinePath(ArchivePath, Version.GetAndroidAppVersion(), UpdateConfigName);
		//热修复代码文件名
		public static string InjectFixCodeName = "assembly-csharp.patch.bytes";//热修复代码文件名
		//热修复代码文件下载地址
		public static string InjectFixCodePath = CombinePath(ArchivePath, Version.GetAndroidAppVersion(), InjectFixCodeName);
		//成语文件名
		public static string IdiomFolderName = "idioms";//成语文件名
		//成语解释文件名
		public static string IdiomExplainFolderName = "idiomsExplain";//成语解释文件名
		//成语词典文件名
		public static string IdiomDictionariesName = "idiomDictionaries";//成语词典文件名
		//成语文件下载地址
		public static string IdiomFolderPath = CombinePath(ArchivePath, IdiomFolderName);
		//成语解释文件下载地址
		public static string IdiomExplainFolderPath = CombinePath(ArchivePath, IdiomExplainFolderName);
		//成语词典文件下载地址
		public static string IdiomDictionariesFolderPath = CombinePath(ArchivePath, IdiomDictionariesName);
		//成语文件CDN下载地址
		public static string IdiomCDNFilePath = "https://cdn.example/game/chengyu/idioms/chengyu{0}.json";
		//成语解释文件CDN下载地址
		public static string IdiomExplainCDNFilePath = "https://cdn.example/game/chengyu/idiomsExplain/idiomExplain{0}.json";

		/// <summary>
		/// Runs once, after all the field initialisers above and before any static member is used;
		/// reading a const does not trigger it, as consts are inlined into callers. It ensures
		/// ArchivePath exists so files written there have a parent folder, but it does not create
		/// DownloadArchivePath or the other subfolders.
		/// </summary>
		static PathUtils()
		{
			DirectoryCreate(ArchivePath, true);
		}

		#region [.壳子包路径.]
		/// <summary>
		/// These write the "Bytes/" prefix out literally rather than building it from
		/// BytesResourcePath, so renaming that constant leaves them unchanged.
		/// </summary>
		public const string ShellAllTableFileResourcePath = "Bytes/ShellAllTableData.bytes";//路径 Asset/Resources/Bytes/ShellAllTableData.bytes
		public const string ShellAllConfigFileResourcePath = "Bytes/ShellAllConfigData.bytes";//路径 Asset/Resources/Bytes/ShellAllConfigData.bytes
        /// <summary>
        /// Resolves outside Assets via RootPath, so it depends on the "Shell" test there: one or
        /// two levels above Assets, then BuildTools/Tools.
        /// </summary>
        public static string BuildPackageDataFilePath { get { return CombinePath(RootPath, "BuildTools/Tools/BuildPackageData.json"); } }//路径壳子资源文件描述 BuildTools/Tools/BuildPackageData.json
		#endregion

		#region [.UI路径.]
		/// <summary>
		/// Also the prefix that GetPrefabPathFromResourcePath cuts off and
		/// GetResourcePathFromPrefabPath puts back.
		/// </summary>
		public const string PrefabsResourcePath = "Prefabs";//路径 Asset/Resources/Prefabs
		public const string PrefabsLightsResourcePath = "Prefabs/Lights";//路径 Asset/Resources/Prefabs/Lights
		public const string PrefabsCamerasResourcePath = "Prefabs/Cameras";//路径 Asset/Resources/Prefabs/Cameras
		public const string PrefabsEffectsResourcePath = "Prefabs/Effects";//路径 Asset/Resources/Prefabs/Effects
		public const string PrefabsUIEffectsResourcePath = "Prefabs/UIEffects";//路径 Asset/Resources/Prefabs/UIEffects
		public const string PrefabsScenesResourcePath = "Prefabs/Scenes";//路径 Asset/Resources/Prefabs/Scenes
		public const string PrefabsJiaoFeiResourcePath = "Prefabs/Scenes/JiaoFei";//路径 Asset/Resources/Prefabs/Scenes/JiaoFei
		public const string PrefabsRolesTankResourcePath = "Prefabs/Roles/Tank";//路径 Asset/Resources/Prefabs/Roles/Tank
		/// <summary>
		/// One of the two substrings IsUIPrefabPath searches for; the other is
		/// PrefabsUIEffectsResourcePath.
		/// </summary>
		public const string PrefabsUIsResourcePath = "Prefabs/UIs";//路径 Asset/Resources/Prefabs/UIs
		public const string PrefabsUIsWidgetsResourcePath = "Prefabs/UIs/Widgets";//路径 Asset/Resources/Prefabs/UIs/Widgets
		public const string UISpritesResourcePath = "UI/Atlases";//路径 Asset/Resources/UI/Atlases
		public const string UISkinsResourcePath = "UI/Skins";//路径 Asset/Resources/UI/Skins
		public const string UIMaterialsResourcePath = "UI/Materials";//路径 Asset/Resources/UI/Materials
		public const string UITexturesResourcePath = "UI/Textures";//路径 Asset/Resources/UI/Textures
		public const string EffectUIAnimationsNonReferencesPath = "EffectsUI/Animations/NonReferences";//路径 Asset/Resources/EffectsUI/Animations/NonReferences
		public const string ModelsResourcePath = "Models";//路径 Asset/Resources/Models
		public const string EffectsTexturesResourcePath = "Effects/Textures";//路径 Asset/Resources/Effects/Textures
		public const string EffectsUIsTexturesResourcePath = "EffectsUI/Textures";//路径 Asset/Resources/EffectsUI/Textures
		public const string TankTextureResourcePath = "Models/Roles/Tanks/Textures/Base";//路径 Asset/Resources/Models/Roles/Tanks/Textures/Base
		public const string TankLowTextureResourcePath = "Models/Roles/Tanks/Textures/Base_Low";//路径 Asset/Resources/Models/Roles/Tanks/Textures/Base_Low
		public const string TankBlendTextureResourcePath = "Models/Roles/Tanks/Textures/Blend";//路径 Asset/Resources/Models/Roles/Tanks/Textures/Blend
		public const string TankMaskTextureResourcePath = "Models/Roles/Tanks/Textures/Mask";//路径 Asset/Resources/Models/Roles/Tanks/Textures/Mask
		/// <summary>
		/// Unlike the folder constants around it, this one names a file and keeps its ".prefab"
		/// extension.
		/// </summary>
		public const string UICanvasResourcePath = "Prefabs/UIs/UICanvas.prefab";//路径 Asset/Resources/Prefabs/UIs/UICanvas.prefab

        public static string UIConfigResourcePath { get { return CombinePath(UIConfigsResourcePath, "UIConfig.json"); } }//路径 Asset/Resources/Configs/UIs/UIConfig.json
		/// <summary>
		/// The second part contains its own slash; CombinePath leaves inner slashes alone, giving
		/// "Configs/UIs/UIEffect/UIDynamicEffectConfig.json".
		/// </summary>
		public static string UIDynamicEffectConfigResourcePath { get { return CombinePath(UIConfigsResourcePath,"UIEffect/UIDynamicEffectConfig.json"); } }//路径 Asset/Resources/Configs/UIs/UIEffect/UIDynamicEffectConfig.json
		public static string GlobalSceneConfigResourcePath { get { return CombinePath(SceneConfigsResourcePath, "GlobalScene.json"); } }//路径 Asset/Resources/Configs/Scenes/GlobalScene.json

		/// <summary>
		/// Resources-relative source of the share image, whereas ShareDocumentPath below is an
		/// absolute file placed directly in persistent data, not in the SharePath folder.
		/// </summary>
		public static string ShareResourcePath { get { return CombinePath(BytesResourcePath, "ShareImage.bytes"); } }

		public static string ShareDocumentPath { get { return CombinePath(PersistentDataPath, "ShareImage.jpg"); } }

		/// <summary>
		/// The widget getters below keep their file extensions, unlike the extension-less folder
		/// constants.
		/// </summary>
		public static string FullScreenUIViewResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "UIView/FullScreenUIView.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/UIView/FullScreenUIView.prefab
		public static string PopUpUIViewResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "UIView/PopUpUIView.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/UIView/PopUpUIView.prefab
		public static string LinkImageTextResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/LinkImageText.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/BuiltIn/LinkImageText.prefab
		public static string BmpFontTextResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/BmpFontText.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/BuiltIn/BmpFontText.prefab
		public static string GradientTextResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/GradientText.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/BuiltIn/GradientText.prefab
		public static string ScrollViewResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/ScrollView.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/BuiltIn/ScrollView.prefab
		public static string SmartScrollViewResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/SmartScrollView.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/BuiltIn/SmartScrollView.prefab
		public static string MultiSmartScrollViewResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/MultiSmartScrollView.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/BuiltIn/MultiSmartScrollView.prefab

		public static string TextSliderResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/TextSlider.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/BuiltIn/TextSlider.prefab
		public static string EffectUIAnimationsCombetTextsPath { get { return CombinePath(EffectUIAnimationsNonReferencesPath, "CombetTexts"); } }//路径 Asset/Resources/EffectsUI/Animations/NonReferences/CombetTexts
		public static string EffectUITankChouKaAnimationsResourcePath { get { return CombinePath(EffectUIAnimationsNonReferencesPath, "UITank_ChouKa_XiYou_Move.controller"); } }//路径 Asset/Resources/EffectsUI/Animations/NonReferences/UITank_ChouKa_XiYou_Move.controller
		public static string EffectUITankDrawShowAnimationsResourcePath { get { return CombinePath(EffectUIAnimationsNonReferencesPath, "TankDrawShowUIView_1.controller"); } }//路径 Asset/Resources/EffectsUI/Animations/NonReferences/TankDrawShowUIView_1.controller

		public static string MultiTextSliderResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/MultiTextSlider.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/BuiltIn/MultiTextSlider.prefab
		public static string ToggleGroupResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/ToggleGroup.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/BuiltIn/ToggleGroup.prefab
		public static string ToggleSmartScrollViewResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/ToggleSmartScrollView.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/BuiltIn/ToggleSmartScrollView.prefab
		public static string UIContentResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/UIContent.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/BuiltIn/UIContent.prefab

		public static string CountSelectorResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/CountSelector.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/Function/CountSelector.prefab
		public static string BoxProgressResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/BoxProgress.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/Function/BoxProgress.prefab
		public static string MatterIconViewResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/MatterIconView.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/Function/MatterIconView.prefab
		public static string MaxOverLapMatterIconViewResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/MaxOverLapMatterIconView.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/Function/MaxOverLapMatterIconView.prefab
		public static string MenuResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/Menu.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/Function/Menu.prefab
        public static string PlayerHeadResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/PlayerHeadView.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/Function/PlayerHeadView.prefab
		public static string QiPaoResourcePath { get { return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/QiPao.prefab"); } }//路径 Asset/Resources/Prefabs/UIs/Widgets/Function/QiPao.prefab

		public static string CameraMaskResourcePath { get { return CombinePath(PrefabsCamerasResourcePath, "Other/CameraMask_Skill.prefab"); } }//路径 Asset/Resources/Prefabs/Cameras/Other/CameraMask_Skill.prefab

        /// <summary>
        /// No extension is appended here, unlike the material and render-texture paths that follow.
        /// </summary>
        public static string UI3DLightResourcePath { get { return CombinePath(PrefabsLightsResourcePath, "UI3DLight"); } }//路径 Asset/Resources/Prefabs/Lights/UI3DLight
		public static string UIGreyMaterialResourcePath { get { return CombinePath(UIMaterialsResourcePath, "UIGrey.mat"); } }//路径 Asset/Resources/UI/Materials/UIGrey.mat
		public static string UI3DActorRenderTextureResourcePath { get { return CombinePath(UITexturesResourcePath, "UI3DActor.renderTexture"); } }//路径 Asset/Resources/UI/Textures/UI3DActor.renderTexture
		public static string UIMovieRenderTextureResourcePath { get { return CombinePath(UITexturesResourcePath, "Movie.renderTexture"); } }//路径 Asset/Resources/UI/Textures/Movie.renderTexture

		public static string HallBackgroundResourcePath { get { return CombinePath(PrefabsScenesResourcePath, "ZhuCheng/HallRender_Back"); } }//路径 Asset/Resources/Prefabs/Scenes/ZhuCheng/HallRender_Back

        public static bool IsUIPrefabPath(string resourcePath)
        {
            // Plain substring match anywhere in the path, so both "Prefabs/UIs/Login/A" and
            // "Assets/Resources/Prefabs/UIEffects/B.prefab" count; null or empty gives false.
            return !string.IsNullOrEmpty(resourcePath) &&
                (resourcePath.Contains(PrefabsUIsResourcePath) || resourcePath.Contains(PrefabsUIEffectsResourcePath));
        }
        #region [.自定义初始化的路径.]
        /// <summary>
        /// 游戏公告路径
        /// </summary>
        public static string GameNoticeToggleElementViewResourcePath { get { return CombinePath(PrefabsUIsResourcePath, "Login/GameNoticeToggleElementView"); } }//路径 Asset/Resources/Prefabs/UIs/Login/GameNoticeToggleElementView.prefab

        /// <summary>
        /// 消除大厅背景
        /// </summary>
        public static string EliminateHallScenePartElementViewResourcePath { get { return CombinePath(PrefabsUIsResourcePath, "Eliminate/EliminateHallScenePart"); } }//路径 Asset/Resources/Prefabs/UIs/Eliminate/EliminateHallScenePart.prefab

        /// <summary>
        /// 消除图鉴
        /// </summary>
        public static string EliminateTuJianElementViewResourcePath { get { return CombinePath(PrefabsUIsResourcePath, "Eliminate/EliminateTuJianElementView"); } }//路径 Asset/Resources/Prefabs/UIs/Eliminate/EliminateTuJianElementView.prefab

        /// <summary>
        /// 红包路径
        /// </summary>
        public static string RedEnvelopeElementViewResourcePath { get { return CombinePath(PrefabsUIsResourcePath, "RedPacket/RedEnvelope1"); } }//路径 Asset/Resources/Prefabs/UIs/RedPacket/RedEnvelope1.prefab
        #endregion
        #endregion

        /// <summary>
        /// 将Assets路径转为全路径
        /// </summary>
        /// <param name="assetPath">文件路径</param>
        /// <returns>全路径</returns>
        public static string GetFullPathFromAssetPathWithExtension(string assetPath)
		{
			// Strips "Assets/Resources/" but keeps the extension, then roots the rest under
			// dataPath/Resources: "Assets/Resources/UI/a.png" becomes
			// "{dataPath}/Resources/UI/a.png". A path outside Assets/Resources maps to "", which
			// yields the Resources folder itself with a trailing slash.
			return GetFullPathFromResourcePath(GetResourcePathFromAssetPathWithExtension(assetPath));
		}

		/// <summary>
		/// 将Assets路径转为全路径
		/// </summary>
		/// <param name="assetPath">文件路径</param>
		/// <returns>全路径</returns>
		public static string GetFullPathFromAssetPath(string assetPath)
		{
			// Same as the method above, except the extension is dropped first, so
			// "Assets/Resources/UI/a.png" becomes "{dataPath}/Resources/UI/a".
			return GetFullPathFromResourcePath(GetResourcePathFromAssetPath(assetPath));
		}

		/// <summary>
		/// Resoruce路径转全路径
		/// </summary>
		/// <param name="resourcePath"></param>
		/// <returns></returns>
		public static string GetFullPathFromResourcePath(string resourcePath)
		{
			// Three-part join, giving "{dataPath}/Resources/" followed by resourcePath exactly as
			// passed.
			return CombinePath(AssetsPath, ResourcesName, resourcePath);
		}

		/// <summary>
		/// Resource全路径专为Resource路径
		/// </summary>
		/// <param name="fileFullPath">全路径</param>
		/// <returns>Resource路径</returns>
		public static string GetResourcePathFromFullPath(string fileFullPath)
		{
			// The base gets a trailing slash from CombinePath; MakeRelativePath then turns
			// "{dataPath}/Resources/UI/a.png" into "UI/a.png", keeping the extension.
			return MakeRelativePath(CombinePath(AssetsPath, ResourcesName), fileFullPath);
		}

		/// <summary>
		/// 将全路径转为Assets路径
		/// </summary>
		/// <param name="fileFullPath">全路径</param>
		/// <returns> Assets路径</returns>
		public static string GetAssetPathFromFullPath(string fileFullPath)
		{
			// Prepends "Assets/" to the part below dataPath, so "{dataPath}/Scenes/Main.unity"
			// becomes "Assets/Scenes/Main.unity".
			return CombinePath(AssetsName, MakeRelativePath(AssetsPath, fileFullPath));
		}

		/// <summary>
		/// 将AssetPath转为PackageReadLoader里需要的AssetBundleKey
		/// </summary>
		/// <param name="assetPath">Assets路径</param>
		/// <returns></returns>
		public static string GetPatchBundleKeyFromAssetPath(string assetPath)
		{
			// Flattens both separator kinds to underscores, trims, and lowercases:
			// "Assets/UI/Icon.png" becomes "assets_ui_icon.png". Produces the same strings as
			// PathToNameString.
			return assetPath.Replace("/", "_").Replace("\\", "_").Trim().ToLower();
		}

		/// <summary>
		/// 将PatchBundleKey转为AssetBundlePath
		/// </summary>
		/// <param name="patchBundleKey">path</param>
		/// <returns></returns>
		public static string GetAssetPathFromPatchBundleKey(string patchBundleKey)
		{
			// Not an exact inverse of the key above: every underscore becomes a slash, including
			// ones that were in file names, and the lowercasing is not undone;
			// "assets_ui_my_icon.png" comes back as "assets/ui/my/icon.png".
			return patchBundleKey.Replace("_", "/");
		}

		/// <summary>
		/// 将AssetsPath路径转为存档路径
		/// </summary>
		/// <param name="assetPath">文件路径</param>
		/// <returns>全路径</returns>
		public static string GetArchivePathFromAssetPath(string assetPath)
		{
			// ToLower applies to the whole joined string, DownloadArchivePath prefix included, so
			// the result is all lowercase.
			return CombinePath(DownloadArchivePath, assetPath).ToLower();
		}

		/// <summary>
		/// 将Assets路径转为Resources路径
		/// </summary>
		/// <param name="assetPath">文件Assets路径</param>
		/// <returns>Resources路径</returns>
		public static string GetResourcePathFromAssetPath(string assetPath)
		{
			// "Assets/Resources/Prefabs/UIs/Foo.prefab" loses its extension, then the 16-character
			// prefix, then the leading slash, leaving "Prefabs/UIs/Foo".
			if (assetPath.StartsWith(ResourcesAssetPath))
				return Path.ChangeExtension(assetPath, null).Substring(ResourcesAssetPath.Length).TrimStart('/');
			// Callers get an empty string, not null, for paths outside Assets/Resources.
			return string.Empty;
		}

		/// <summary>
		/// 将Assets路径转为Resources路径
		/// </summary>
		/// <param name="assetPath">文件Assets路径</param>
		/// <returns>Resources路径</returns>
		public static string GetResourcePathFromAssetPathWithExtension(string assetPath)
		{
			// Same prefix cut as above but the extension stays: "Assets/Resources/Audios/hit.wav"
			// gives "Audios/hit.wav".
			if (assetPath.StartsWith(ResourcesAssetPath))
				return assetPath.Substring(ResourcesAssetPath.Length).TrimStart('/');
			return string.Empty;
		}

		/// <summary>
		/// 将Resources路径转为Assets路径
		/// </summary>
		/// <param name="resourcePath">Resources路径</param>
		/// <returns>Assets路径</returns>
		public static string GetAssetPathFromResourcePath(string resourcePath)
		{
			// Inverse of the two converters above, e.g. "UI/a.png" becomes
			// "Assets/Resources/UI/a.png"; whatever extension the argument has is kept.
			return CombinePath(ResourcesAssetPath, resourcePath);
		}

		/// <summary>
		/// 将Assets路径转为Resources/Prefabs路径
		/// </summary>
		/// <param name="assetPath">文件Assets路径</param>
		/// <returns>Resources路径</returns>
		public static string GetPrefabPathFromResourcePath(string assetPath)
		{
			// Despite the parameter name it expects a Resources-relative path starting with
			// "Prefabs": "Prefabs/UIs/Login/Foo.prefab" loses its extension and the 7-character
			// prefix, giving "UIs/Login/Foo". Anything else gives "".
			if (assetPath.StartsWith(PrefabsResourcePath))
				return Path.ChangeExtension(assetPath, null).Substring(PrefabsResourcePath.Length).TrimStart('/');
			return string.Empty;
		}

		/// <summary>
		/// 将Resources路径转为Assets/Resources/Prefabs路径
		/// </summary>
		/// <param name="prefabPath">Resources/Prefabs路径</param>
		/// <returns>Assets路径</returns>
		public static string GetResourcePathFromPrefabPath(string prefabPath)
		{
			// Reverses the method above: "UIs/Login/Foo" becomes "Prefabs/UIs/Login/Foo".
			return CombinePath(PrefabsResourcePath, prefabPath);
		}

		/// <summary>
		/// 将Resources路径转为Assets/Resources/Audios路径
		/// </summary>
		/// <param name="audioPath">Resources/Audios路径</param>
		/// <returns>Assets路径</returns>
		public static string GetResourcePathFromAudioPath(string audioPath)
		{
			// Prefixes "Audios/", e.g. "bgm/main" becomes "Audios/bgm/main".
			return CombinePath(AudiosResourcePath, audioPath);
		}

		/// <summary>
		/// 转为存档ab包地址 没有ab包默认为filepath本身
		/// </summary>
		/// <param name="filePath"></param>
		/// <returns></returns>
		public static string GetStreamingAssetsBundlePath(string filePath)
		{
			// Only paths inside streamingAssetsPath are candidates for a downloaded replacement;
			// all others are returned as given.
			if (!filePath.StartsWith(StreamingAssetsWWWPath))
				return filePath;
			// Rebuilds the remainder as an Assets path and maps it into the archive:
			// "{streamingAssetsPath}/cfg/A.json" becomes "Assets/StreamingAssets/cfg/A.json", then
			// "{DownloadArchivePath}/assets/streamingassets/cfg/a.json" in lowercase.
			string ab = GetArchivePathFromAssetPath(CombinePath(AssetsName, StreamingAssetsName, filePath.Substring(StreamingAssetsWWWPath.Length)).TrimStart('/'));
			// The downloaded copy wins only when it exists on disk; otherwise the original path is
			// used.
			if (!File.Exists(ab))
				return filePath;
			return ab;
		}

		/// <summary>
		/// 将DownloadArchivePath路径转为全路径
		/// </summary>
		/// <param name="fileArchivePath">externalStorageArchivePath路径</param>
		/// <returns>全路径</returns>
		public static string GetFullPathFromArchivePath(string fileArchivePath)
		{
			// Joins without lowercasing, unlike GetArchivePathFromAssetPath, so the case of the
			// argument is kept.
			return CombinePath(DownloadArchivePath, fileArchivePath);
		}

		/// <summary>
		/// 将全路径转为DownloadArchivePath路径
		/// </summary>
		/// <param name="fileFullPath">全路径</param>
		/// <returns>DownloadArchivePath路径</returns>
		public static string GetArchivePathFromFullPath(string fileFullPath)
		{
			// The prefix test is case-sensitive; a match returns the rest without its leading
			// slash, and a path outside the archive gives "".
			if (fileFullPath.StartsWith(DownloadArchivePath))
				return fileFullPath.Substring((DownloadArchivePath).Length).TrimStart('/');
			return string.Empty;
		}

		/// <summary>
		/// 广播文件下载地址
		/// </summary>
		public static string GuangBoDownloadUrl
		{
			// Reads the client configuration through ManagerMediator on every access, so it is
			// only usable once that configuration is loaded.
			get { return CombinePath(ManagerMediator.ConfigManager.ClientConfig.CDNServerBaseURL, "guangbo.json"); }
		}

		/// <summary>
		/// 服务器统计数据的cdn地址
		/// </summary>
		public static string LogUploadUrl 
		{
			get { return string.Empty; }
		}

        /// <summary>
        /// 坦克裂纹贴图
        /// </summary>
        public static string TankDeathTextureResourcePath
        {
            // Gives "Models/Roles/Tanks/Textures/Mask/TankModel_DeathBlend", with no extension.
            get { return CombinePath(TankMaskTextureResourcePath, "TankModel_DeathBlend"); }//路径Models/Roles/Tanks/Textures/Mask/TankModel_DeathBlend
        }

		public static void DirectoryCreate(string dirName, bool recursive = true)
		{
			// Skips allocating a DirectoryInfo when the folder is already there.
			if (Directory.Exists(dirName)) return;
			DirectoryCreate(new DirectoryInfo(dirName), recursive);
		}

		public static void DirectoryCreate(DirectoryInfo dirInfo, bool recursive = true)
		{
			//添加Exist机制防止循环创建低效Bug
			if (dirInfo.Exists)
			{
				return;
			}
			// Walks up to the highest missing ancestor first, so folders are created top-down: for
			// missing "/a/b/c" with only "/a" present, "/a/b" is created, then "/a/b/c".
			if (recursive && dirInfo.Parent != null && !dirInfo.Parent.Exists)
				DirectoryCreate(dirInfo.Parent, true);
			dirInfo.Create();
		}

		public static void DirectoryMove(string sourceDirName, string destDirName)
		{
			if (!Directory.Exists(sourceDirName))
				return;
			// Copy then delete, not an atomic move: if the copy throws, the delete never runs and
			// the source stays; if the delete fails partway, files exist in both places.
			DirectoryCopy(sourceDirName, destDirName);
			DirectoryDelete(sourceDirName);
		}

		public static void DirectoryCopy(string sourceDirName, string destDirName)
		{
			if (!Directory.Exists(sourceDirName)) return;
			// Only the top folder is created here; files come from a recursive listing, so empty
			// subfolders are not reproduced at the destination.
			if (!Directory.Exists(destDirName))
				Directory.CreateDirectory(destDirName);

			foreach (string sourceFileName in GetFilesInDirectory(sourceDirName))
			{
				// Gives the file's path below the source, e.g. "/src" and "/src/sub/f.txt" give
				// "sub/f.txt", which is then re-rooted under the destination.
				string relativeFullName = MakeRelativePath(sourceDirName, sourceFileName);
				string destFileName = CombinePath(destDirName, relativeFullName);
				FileUtils.FileCopy(sourceFileName, destFileName);
			}

		}

		public static void DirectoryDelete(string dirName, bool recursive = true)
		{
			if (!Directory.Exists(dirName))
				return;
			// Children are emptied and removed before this folder's own files, so the final
			// Directory.Delete sees an empty folder; with recursive false, any subfolder left over
			// makes that delete throw.
			if (recursive)
			{
				foreach (string dirname in Directory.GetDirectories(dirName))
				{
					DirectoryDelete(dirname, recursive);
				}
			}

			foreach (string fileName in Directory.GetFiles(dirName))
			{
				var attributes = File.GetAttributes(fileName);
				if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					// The bit is known to be set here, so the XOR clears it; File.Delete would
					// otherwise refuse a read-only file.
					File.SetAttributes(fileName, attributes ^ FileAttributes.ReadOnly);
				}
				File.Delete(fileName);
			}
			Directory.Delete(dirName);
		}

		/// <summary>
		/// Only files directly in dirName that match the pattern are removed; subfolders and the
		/// folder itself remain.
		/// </summary>
		public static void DirectoryDeleteOnlyFiles(string dirName, string pattern = "*")
		{
			if (!Directory.Exists(dirName))
				return;

			foreach (string fileName in Directory.GetFiles(dirName, pattern))
			{
				var attributes = File.GetAttributes(fileName);
				if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					File.SetAttributes(fileName, attributes ^ FileAttributes.ReadOnly);
				}
				File.Delete(fileName);
			}
		}

		public static List<string> GetFilesInDirectory(string dirName, string pattern = "*", bool recursive = true)
		{
			// A missing path or a file path is logged and yields an empty list rather than an
			// exception.
			if (!IsDirectory(dirName))
			{
				LogManager.LogError("GetFilesInDirectory path is not directory : ", dirName);
				return new List<string>();
			}
			return GetFilesInDirectory(new DirectoryInfo(dirName), pattern, recursive);
		}

		/// <summary>
		/// 获取多个文件夹下的文件
		/// </summary>
		/// <param name="dirNames"></param>
		/// <param name="pattern"></param>
		/// <param name="recursive"></param>
		/// <returns></returns>
		public static List<string> GetFilesInDirectories(string[] dirNames, string pattern = "*", bool recursive = true)
		{
			// All names are checked before any listing: one non-directory logs an error and makes
			// the whole call return an empty list.
			if (dirNames == null || dirNames.Length == 0)
				return new List<string>();
			DirectoryInfo[] infos = new DirectoryInfo[dirNames.Length];
			for (int i = 0, imax = dirNames.Length; i < imax; i++)
			{
				if (!IsDirectory(dirNames[i]))
				{
					LogManager.LogError("GetFilesInDirectory path is not directory : ", dirNames[i]);
					return new List<string>();
				}
				infos[i] = new DirectoryInfo(dirNames[i]);
			}
			return GetFilesInDirectories(infos, pattern, recursive);
		}

		public static List<string> GetFilesInDirectory(DirectoryInfo directoryInfo, string pattern, bool recursive = true)
		{
			if (!IsDirectory(directoryInfo.FullName))
			{
				LogManager.LogError("GetFilesInDirectory path is not directory : ", directoryInfo.FullName);
				return new List<string>();
			}
			List<string> ret = new List<string>();
			// IsDirectory has already confirmed the folder exists by this point.
			if (!directoryInfo.Exists && pattern.Trim() == string.Empty)
			{
				return ret;
			}
			try 
			{
				// If GetFiles throws, the error is logged and whatever was collected is kept; the
				// subfolder walk below still runs.
				foreach (FileInfo fi in directoryInfo.GetFiles(pattern))
				{
					ret.Add(fi.FullName);
				}
			}
			catch (Exception e)
			{
				LogManager.LogException(e);
			}
			if (!recursive) return ret;
			// Depth-first: this folder's files come first, then each subfolder's full subtree in
			// turn. The recursive call uses the default recursive=true.
			foreach (DirectoryInfo di in directoryInfo.GetDirectories())
			{
				ret.AddRange(GetFilesInDirectory(di, pattern));
			}
			return ret;
		}

		/// <summary>
		/// 获取多个文件夹目录下的文件
		/// </summary>
		/// <param name="directoryInfos"></param>
		/// <param name="pattern">后缀</param>
		/// <param name="recursive"></param>
		/// <returns></returns>
		public static List<string> GetFilesInDirectories(DirectoryInfo[] directoryInfos, string pattern, bool recursive = true)
		{
			List<string> ret = new List<string>();

			// Results are concatenated without de-duplication, so overlapping or repeated folders
			// list the same file more than once.
			foreach (var directoryInfo in directoryInfos)
			{
				if (!IsDirectory(directoryInfo.FullName))
				{
					LogManager.LogError("GetFilesInDirectory path is not directory : ", directoryInfo.FullName);
					// Unlike the string[] overload, a non-directory stops the loop and the files
					// already collected from earlier entries are returned.
					break;
				}
				if (directoryInfo.Exists || pattern.Trim() != string.Empty)
				{
					try
					{
						foreach (FileInfo fi in directoryInfo.GetFiles(pattern))
						{
							ret.Add(fi.FullName);
						}
					}
					catch (Exception e)
					{
						LogManager.LogException(e);
					}

					if (recursive)
					{
						foreach (DirectoryInfo di in directoryInfo.GetDirectories())
						{
							ret.AddRange(GetFilesInDirectory(di, pattern, true));
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// 获取文件夹下所有指定类型的文件
		/// </summary>
		/// <param name="dirName">文件夹</param>
		/// <param name="patterns">所有类型</param>
		/// <param name="recursive">是否递归获取</param>
		/// <returns>返回所有的文件</returns>
		public static List<string> GetMultiFilesInDirectory(string dirName, string[] patterns, bool recursive = true)
		{
			if (!IsDirectory(dirName))
			{
				LogManager.LogError("GetMultiFilesInDirectory path is not directory : ", dirName);
				return new List<string>();
			}
			return GetMultiFilesInDirectory(new DirectoryInfo(dirName), patterns, recursive);
		}

		/// <summary>
		/// 获取文件夹下所有指定类型的文件
		/// </summary>
		/// <param name="directoryInfo">文件夹</param>
		/// <param name="patterns">所有类型</param>
		/// <param name="recursive">是否递归获取</param>
		/// <returns>返回所有的文件</returns>
		public static List<string> GetMultiFilesInDirectory(DirectoryInfo directoryInfo, string[] patterns, bool recursive = true)
		{
			if (!IsDirectory(directoryInfo.FullName))
			{
				LogManager.LogError("GetMultiFilesInDirectory path is not directory : ", directoryInfo.FullName);
				return new List<string>();
			}
			List<string> ret = new List<string>();
			// One full listing per pattern, grouped by pattern in the array's order; a file
			// matching two patterns, such as "*.png" and "icon*", appears twice.
			foreach (var item in patterns)
			{
				ret.AddRange(GetFilesInDirectory(directoryInfo, item, recursive));
			}
			return ret;
		}

		public static void DeleteFilesInDirectory(string dirName, string pattern, bool recursive = true)
		{
			if (!IsDirectory(dirName))
			{
				LogManager.LogError("DeleteFilesInDirectory path is not directory : ", dirName);
				return;
			}
			DeleteFilesInDirectory(new DirectoryInfo(dirName), pattern, recursive);
		}

		public static void DeleteFilesInDirectory(DirectoryInfo directoryInfo, string pattern, bool isRecursion = true)
		{
			if (!IsDirectory(directoryInfo.FullName))
			{
				LogManager.LogError("DeleteFilesInDirectory path is not directory : ", directoryInfo.FullName);
				return;
			}
			// An empty or whitespace pattern deletes nothing and returns without logging.
			if (!directoryInfo.Exists || pattern.Trim() == string.Empty)
			{
				return;
			}
			try
			{
				// The first failed delete ends this folder's loop and is logged, leaving its
				// remaining matches; subfolders are still processed afterwards.
				foreach (FileInfo fi in directoryInfo.GetFiles(pattern))
				{
					fi.Delete();
				}
			}
			catch (Exception e)
			{
				LogManager.LogException(e);
			}
			if (!isRecursion)
				return;

			foreach (DirectoryInfo di in directoryInfo.GetDirectories())
			{
				DeleteFilesInDirectory(di, pattern, true);
			}
		}

		/// <summary>
		/// 判断路径是否为目录
		/// </summary>
		/// <param name="path">路径名称</param>
		/// <returns></returns>
		public static bool IsDirectory(string path)
		{
			// Checks existence before reading attributes, so a missing or null path gives false
			// instead of throwing.
			return Directory.Exists(path) && (File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory;
        }

		/// <summary>
		/// 判断路径是否为空目录
		/// </summary>
		/// <param name="path">路径名称</param>
		/// <returns></returns>
		public static bool IsEmptyDirectory(string path)
		{
			// A missing path counts as empty. The file count is recursive, so a folder holding
			// only empty subfolders also counts as empty.
			if (!IsDirectory(path))
				return true;
			if (GetFilesInDirectory(path).Count > 0)
				return false;
			return true;
		}

		/// <summary>
		/// 文件相对路径
		/// </summary>
		/// <param name="fromPath">start from path</param>
		/// <param name="toPath">target path</param>
		/// <returns>relative path</returns>
		public static string MakeRelativePath(string fromPath, string toPath)
		{
			if (String.IsNullOrEmpty(fromPath)) return string.Empty;
			if (String.IsNullOrEmpty(toPath)) return string.Empty;

			// Both ends are made absolute, and a file end is replaced by its folder, so the URI
			// step below compares folders only.
			string fullFromPath = Path.GetFullPath(fromPath);
			string fullToPath = Path.GetFullPath(toPath);

			if (!IsDirectory(fullFromPath))
			{
				fullFromPath = Path.GetDirectoryName(fullFromPath);
			}
			if (!IsDirectory(fullToPath))
			{
				fullToPath = Path.GetDirectoryName(fullToPath);
			}

			if (fullFromPath == null || fullToPath == null) return string.Empty;

			string relativePath;
			// Same folder: the answer is just the file name, e.g. "/a/src" and "/a/src/f.txt" give
			// "f.txt".
			if (new Uri(fullFromPath) == new Uri(fullToPath))
			{
				relativePath = Path.GetFileName(toPath);
			}
			else
			{
				// Appending "." makes the from-URI end in a separator, so MakeRelativeUri treats
				// its last segment as a folder; without it, "/a/src" to "/a/src/sub" would resolve
				// against "/a/" and give "src/sub" instead of "sub".
				fullFromPath = CombinePath(fullFromPath, ".");

				Uri fromUri = new Uri(fullFromPath);
				Uri toUri = new Uri(fullToPath);
				// MakeRelativeUri percent-escapes characters such as spaces; unescaping restores
				// the literal names.
				relativePath = Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString());
				relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
				// The earlier step dropped the file name when toPath is a file, so it is appended
				// again: "sub" plus "f.txt" gives "sub/f.txt".
				if (!IsDirectory(toPath))
				{
					relativePath = CombinePath(relativePath, Path.GetFileName(toPath));
				}
			}

			return relativePath;
		}

		/// <summary>
		/// 路径拼接
		/// </summary>
		/// <param name="paths">paths</param>
		public static string CombinePath(params string[] paths)
		{
			// Calling with no arguments logs an error and yields "" rather than throwing.
			if (paths.Length == 0)
			{
				LogManager.LogError("CombinePath paths is empty");
				return string.Empty;
			}
			// The first part always ends up with exactly one trailing slash added if missing, so a
			// single argument "x" returns "x/".
			string path = paths[0].Replace("\\", "/");
			StringBuilder sb = new StringBuilder();
			const string pathSeparator = "/";
			if (!path.EndsWith(pathSeparator))
			{
				path += pathSeparator;
			}
			sb.Append(path);
			for (int i = 1; i < paths.Length; ++i)
			{
				string p = paths[i].Replace("\\", "/");
				// One leading slash is removed from each later part so the join never doubles the
				// separator; an empty middle part still contributes a lone "/".
				if (p.StartsWith("/"))
				{
					p = p.Substring(1);
				}
				// Middle parts are forced to end in one slash, while the last part is appended
				// unchanged: ("a\\b", "/c", "d.txt") gives "a/b/" + "c/" + "d.txt" =
				// "a/b/c/d.txt".
				if (i != paths.Length - 1)
				{
					if (p.EndsWith("/"))
					{
						p = p.Substring(0, p.Length - 1) + pathSeparator;
					}
					else
					{
						p += pathSeparator;
					}
				}
				sb.Append(p);
			}

			return sb.ToString();
		}

		/// <summary>
		/// 获取不带扩展名的路径
		/// </summary>
		/// <param name="path">原路径</param>
		/// <returns>不带扩展名的路径</returns>
		public static string GetPathWithoutExtension(string path)
		{
			if (string.IsNullOrEmpty(path)) return path;
			// Uses the last dot anywhere in the string, so a dotted folder name with an
			// extension-less file, such as "a.b/c", is cut to "a".
			int lastPointIndex = path.LastIndexOf('.');
			if (lastPointIndex < 0 || lastPointIndex >= path.Length) return path;
			return path.Substring(0, lastPointIndex);
		}

		/// <summary>
		/// 获取扩展名（不带.）
		/// </summary>
		/// <param name="name">原路径或文件名</param>
		/// <returns>不带.的扩展名</returns>
		public static string GetExtensionWithoutPoint(string name)
		{
			var result = Path.GetExtension(name);
			if (string.IsNullOrEmpty(result)) return result;
			// Path.GetExtension returns "" when there is no extension and null for null, and both
			// pass through unchanged; ".png" becomes "png".
			if (result[0] != '.') return result;
			return result.Substring(1);
		}

		/// <summary>
		/// 获取扩展名（带.）
		/// </summary>
		/// <param name="name">原路径或文件名</param>
		/// <returns>带.的扩展名</returns>
		public static string GetExtensionWithPoint(string name)
		{
			if (string.IsNullOrEmpty(name)) return name;
			var result = Path.GetExtension(name);
			// Path.GetExtension already includes the dot, so the StringUtils.LinkText branch only
			// runs for a non-empty result lacking one; "a.png" gives ".png" and "a" gives "".
			if (!string.IsNullOrEmpty(result) && !result.StartsWith("."))
				return StringUtils.LinkText(".", result);
			return result;
		}

		/// <summary>
		/// 将路径字符串化
		/// </summary>
		/// <param name="pathString">全路径</param>
		/// <returns></returns>
		public static string PathToNameString(string pathString)
		{
			// Same transform as GetPatchBundleKeyFromAssetPath: "Assets\\UI/Icon.png" becomes
			// "assets_ui_icon.png".
			return pathString.Replace("/", "_").Replace("\\", "_").Trim().ToLower();
		}

		public static void DeleteUnityDirectory(string path)
		{
			DirectoryDelete(path);
			// Unity keeps a sibling meta file for each asset folder; ChangeExtension turns
			// "Assets/Foo" into "Assets/Foo.meta" so it is removed along with the folder.
			FileUtils.FileDelete(Path.ChangeExtension(path, "meta"));
		}

		public static DirectoryInfo[] GetChildDirectorys(string path)
		{
			DirectoryInfo directoryInfo = new DirectoryInfo(path);
			// Only the immediate children are returned, in no sorted order; a missing path makes
			// GetDirectories throw.
			return directoryInfo.GetDirectories();
		}

		/// <summary>
		/// 重新设置服务器列表名称
		/// </summary>
		/// <param name="serverList"></param>
		public static void SetServerList(string serverList)
		{
			ServerListFileName = serverList;
			// Rebuilds the path from the new name so the two fields stay in step.
			ServerListFilePath = CombinePath(ArchivePath, ServerListFileName);
		}
	}
}
