/*
 * Catalogues the UI screens: an enum of screen names, a table mapping registered names to their
 * view classes, and a reverse view-class-to-name lookup built lazily on first read. UILoadState
 * groups one screen's name, config data, view instance and resource loader, and its DoDispose
 * destroys the view when there is one. Both the reverse lookup getter and DoDispose first ask IFix
 * whether a patch replaces their body, and if so they run the patch instead.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.Game.Eliminate;
using com.bribevex.Context.Game.Scene;
using com.bribevex.Context.Game.SharpPuzzle;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.bribevex.Context.Game.Player;
using IFix;

namespace com.bribevex.Context.UI {
	public static class UIDefine {
		/// <summary>
		/// Members take implicit values in declaration order, so Login is 15; inserting a member
		/// anywhere but the end shifts the number of every member after it.
		/// </summary>
		public enum Name {
			BeginnerGuide,
			CreateHuman,
			EliminateMain,
			EliminateMain2,
			EliminateHall,
			EliminateSettlement,
			EliminateHint,
			EliminateThenPlay,
			EliminatePause,
			EliminateTuJian,
			EliminateTuJianDetails,
			GetTiLi,
			GetSomethingSuccess,
			HallMain,
			LanguageSwitch, //语言切换界面
			Login,
			LoginChooseServer,
			MessageBox,
			MessageBox1,
			MessageBox2,
			MessageBox3,
			MessageTextBox,
			MessageBoxBuy,
			MessageBoxConnection,
			SceneLoading,
			SharpPuzzleHall,
			SharpPuzzleMain,
			GameOver,
			SharpPuzzlePause,
			SharpPuzzleItem,
			SharpPuzzleRevive,
			SharpPuzzleGuide,
			RestartPrompt,
			MessageBox4,
			AntiAddiction,
			RealNameAuthentication,
			IdiomGetSomethingSuccess,
			EditorBuilder,
			None,
			ChatView,
			AddFriendView,
			BagView,
			NotificationView,
			ListFriendView,
			TipsListView,
			GwView,
		}

		/// <summary>
		/// FullScreen is 0 and PopUp is 1.
		/// </summary>
		public enum OpenType {
			FullScreen,
			PopUp,
		}

		/// <summary>
		/// Only names listed here have a view type; BeginnerGuide, CreateHuman, HallMain, None and
		/// the later view names have no entry, so indexing with them throws KeyNotFoundException.
		/// Every GameObject slot is null as declared.
		/// </summary>
		public static readonly IDictionary < Name, KeyValuePair < Type, GameObject > > NameDefineDict = new Dictionary<Name, KeyValuePair<Type, GameObject > >() {
			{
				Name.EliminateMain,
				 new KeyValuePair < Type, GameObject >(
					typeof(EliminateMainUIView),
					null)
			},
			{
				Name.EliminateMain2,
				new KeyValuePair < Type, GameObject > (
					typeof(EliminateMain2UIView),
					null)
			},
			{
				Name.EliminateHall,
				new KeyValuePair < Type, GameObject > (
					typeof(EliminateHallUIView),
					null)
			},
			{
				Name.EliminateSettlement,
				new KeyValuePair < Type, GameObject > (
					typeof(EliminateSettlementUIView),
					null)
			},
			{
				Name.EliminateHint,
				new KeyValuePair < Type, GameObject > (
					typeof(EliminateHintUIView),
					null)
			},
			{	Name.EliminateThenPlay,
				new KeyValuePair < Type, GameObject > (
					typeof(EliminateThenPlayUIView),
					null)
			},
			{
				Name.EliminatePause,
				new KeyValuePair < Type, GameObject > (
					typeof(EliminatePauseUIView),
					null)
			},			
			{	Name.EliminateTuJian,
				new KeyValuePair < Type, GameObject > (
					typeof(EliminateTuJianUIView),
					null)
			},
			{	Name.EliminateTuJianDetails,
				new KeyValuePair < Type, GameObject > (
					typeof(EliminateTuJianDetailsUIView),
					null)
			},
			{
				Name.GetTiLi,
				new KeyValuePair<Type, GameObject>(
					typeof(GetTiLiUIView),
					null)
			},
			{
				Name.GetSomethingSuccess,
				new KeyValuePair < Type, GameObject > (
					typeof(GetSomethingSuccessUIView),
					null)
			},
			{
				Name.Login,
				new KeyValuePair < Type, GameObject > (
					typeof(LoginUIView),
					null)
			},
			{
				Name.MessageBox,
				new KeyValuePair < Type, GameObject > (typeof(MessageBoxUIView),
					null
				)
			},
			{
				Name.MessageBox1,
				new KeyValuePair < Type, GameObject > (typeof(MessageBox1UIView),
				null
				)
			},
			{
				Name.MessageBox2,
				new KeyValuePair < Type, GameObject > (typeof(MessageBox2UIView),
				null
				)
			},
			{
				Name.MessageBox3,
				new KeyValuePair < Type, GameObject > (typeof(MessageBox3UIView),
					null
				)
			},
			{
				Name.MessageBox4,
			    new KeyValuePair<Type, GameObject>(typeof(MessageBox4UIView),
			        null)
			},
			{
				Name.MessageTextBox,
				new KeyValuePair < Type, GameObject > (typeof(MessageTextBoxUIView),
				null
				)
			},
			{
				Name.MessageBoxBuy,
				new KeyValuePair < Type, GameObject > (typeof(MessageBoxBuyUIView),
				null)
			},
			{
				Name.MessageBoxConnection,
				new KeyValuePair < Type, GameObject > (typeof(MessageBoxConnectionUIView),
				null)
			},
			{
				Name.SceneLoading,
				new KeyValuePair < Type, GameObject > (typeof(SceneLoadingUIView),
				null)
			},
			{
				Name.SharpPuzzleMain,
				new KeyValuePair < Type, GameObject > (typeof(SharpPuzzleMainUIView),
				null)
			},
			{
				Name.SharpPuzzleHall,
				new KeyValuePair < Type, GameObject > (typeof(SharpPuzzleHallUIView),
				null)
			},
						{
				Name.GameOver,
				new KeyValuePair < Type, GameObject > (typeof(GameOverUIView),
				null)
			},
			{
				Name.SharpPuzzlePause,
				new KeyValuePair < Type, GameObject > (typeof(SharpPuzzlePauseUIView),
				null)
			},
			{
				Name.SharpPuzzleItem,
				new KeyValuePair < Type, GameObject > (typeof(SharpPuzzleItemUIView),
				null)
			},
			{
				Name.SharpPuzzleRevive,
				new KeyValuePair < Type, GameObject > (typeof(SharpPuzzleReviveUIView),
				null)
			},
			{
				Name.SharpPuzzleGuide,
				new KeyValuePair < Type, GameObject > (typeof(SharpPuzzleGuideUIView),
				null)
			},
			{
				Name.RestartPrompt,
				new KeyValuePair < Type, GameObject > (typeof(RestartPromptUIView),null)
			},
			{
				Name.AntiAddiction,
				new KeyValuePair<Type, GameObject>(typeof(AntiAddictionUIView),
				null)
			},
			{
				Name.RealNameAuthentication,
				new KeyValuePair<Type, GameObject>(typeof(RealNameAuthenticationUIView),
					null)
			},
			{
				Name.EditorBuilder,
				new KeyValuePair<Type, GameObject>(typeof(EditorBuilder.EditorBuilderUIView), null)
			}
		};

		/// <summary>
		/// Stays null until TypeNameDict is first read; after that the same instance is returned on
		/// every later read.
		/// </summary>
		private static IDictionary<Type, Name> _typeNameDict;
		public static IDictionary<Type, Name> TypeNameDict {
			get {
                // When IFix reports patch 558, the patch's result is returned and the cache is
                // neither read nor filled.
                if (IFix.WrappersManagerImpl.IsPatched(558))
                {
                    return IFix.WrappersManagerImpl.GetPatch(558).__Gen_Wrap_114();
                }

				if (null != _typeNameDict) {
					return _typeNameDict;
				}
				_typeNameDict = new Dictionary<Type, Name >();
				// Inverts NameDefineDict so that, for example, typeof(LoginUIView) maps back to
				// Name.Login.
				foreach (KeyValuePair < Name, KeyValuePair < Type, GameObject > > item in NameDefineDict) {
					// Two names sharing one view type cannot both be keys; the type is logged as
					// an error and the name met first during enumeration keeps the entry.
					if (_typeNameDict.ContainsKey(item.Value.Key)) {
						LogManager.LogError(item.Value.Key);
						continue;
					}
					_typeNameDict.Add(item.Value.Key, item.Key);
				}
				return _typeNameDict;
			}
		}
	}

	/// <summary>
	/// Carries the state gathered for one screen: which name it is, its UIConfig data, the UIView
	/// once created, and the loader holding its resources.
	/// </summary>
	public class UILoadState {
		public UIDefine.Name UIName;
		public UIConfig.UIData UIData;
		public UIView UIView;

		public com.bribevex.SDK.AbstractResourceLoader UIResourceLoader;

        public void DoDispose() {
            // When IFix reports patch 559, the patched body runs with this instance and the code
            // below is skipped.
            if (IFix.WrappersManagerImpl.IsPatched(559))
            {
                IFix.WrappersManagerImpl.GetPatch(559).__Gen_Wrap_1(this);
                return;
            }

            // A state whose view was never assigned has nothing to tear down, so disposing it does
            // nothing.
            if (null == UIView) {
				return;
			}
			// Only the view is destroyed here; UIResourceLoader and the other fields are left as
			// they are.
			UIView.DestroyUI();
		}
	}
}
