/*
 * Fills a two-button message box from positional show parameters. Slots 0 and 1 hold the left and
 * right click actions, slots 2 to 4 hold the title, tip and warning texts, and slot 5 holds a
 * table row with the button labels. The mediator calls the stored actions when a button is
 * clicked.
 */
using System;
using IFix;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using com.bribevex.Context.UI;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
namespace com.bribevex.Context.UI
{
	public class MessageBoxUIView  : UIBaseUIView
	{
		
		[AutoUIInject("Panel/LeftButton")]
		public EventTriggerListener LeftButton;
		
		[AutoUIInject("Panel/RightButton")]
		public EventTriggerListener RightButton;
		
		[AutoUIInject("Panel/Title/Text")]
		public Text Title;
		
		[AutoUIInject("Panel/TipText")]
		public Text TipText;
		
		[AutoUIInject("Panel/WarningTipText")]
		public Text WarningTipText;
		
		[AutoUIInject("Panel/LeftButton/Text")]
		public Text LeftBtnName;
		
		[AutoUIInject("Panel/RightButton/Text")]
		public Text RightBtnName;
		
		/// <summary>
		/// These are set in Init from parameter slots 0 and 1 and may be null. The mediator checks
		/// them for null before calling.
		/// </summary>
		public Action LeftButtonClickAction;
		public Action RightButtonClickAction;
				
		protected override void InitAfterShow()
		{
			// A registered IFix patch for id 708 replaces this method, and in that case Init is
			// not called from here.
			if (IFix.WrappersManagerImpl.IsPatched(708))
			{
				IFix.WrappersManagerImpl.GetPatch(708).__Gen_Wrap_1(this);
				return;
			}
			else 
			{
				base.InitAfterShow();
				Init();
			}
		}
		
		private void Init()
		{
			if (IFix.WrappersManagerImpl.IsPatched(709))
			{
				IFix.WrappersManagerImpl.GetPatch(709).__Gen_Wrap_1(this);
				return;
			}
			else 
			{
				LeftButtonClickAction = ShowParams.GetParam<Action>(0);
				RightButtonClickAction = ShowParams.GetParam<Action>(1);
				// Missing text slots fall back to an empty string, so a stale title or tip from an
				// earlier show is cleared.
				Title.text = ShowParams.GetParam<string>(2, string.Empty);
				TipText.text = ShowParams.GetParam<string>(3, string.Empty);
				WarningTipText.text = ShowParams.GetParam<string>(4, string.Empty);
                var tableMessageBox = ShowParams.GetParam<TableTemplateMessageBox>(5);
                // Without a table row the button labels keep whatever text they already had.
                if (tableMessageBox == null)
                    return;
                LeftBtnName.text = tableMessageBox.CancelText;
			    RightBtnName.text = tableMessageBox.ConfirmText;
			}
		}
	}
}
