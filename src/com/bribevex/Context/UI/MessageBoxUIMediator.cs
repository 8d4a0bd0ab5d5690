/*
 * Wires a MessageBoxUIView's two buttons for the UI framework. Each button runs the view's
 * optional click action and then dispatches a close signal with the view's UI name. OnRemove
 * detaches the click listener and drops the button map.
 */
using System;
using IFix;
using strange.extensions.mediation.impl;
using com.bribevex.Context.UI;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.UI
{
	public class MessageBoxUIMediator : UIBaseUIMediator
	{
		
		[Inject]
		public MessageBoxUIView View
		{
			set;
			get;
		}
		
		public override void OnRegister()
		{
			// A registered IFix patch for id 703 runs instead, and none of the wiring below
			// happens.
			if (IFix.WrappersManagerImpl.IsPatched(703))
			{
				IFix.WrappersManagerImpl.GetPatch(703).__Gen_Wrap_1(this);
				return;
			}
			else 
			{
				this.View.OnClickSignal.AddListener(OnClick);
				
				// The map is assigned before base.OnRegister runs. The null checks are needed
				// because the view reads both actions from show parameters that may be absent.
				this.ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
				{
					{this.View.LeftButton,() =>{
						if(this.View.LeftButtonClickAction != null)
							this.View.LeftButtonClickAction();
						this.UISignalManager.CloseUISignal.Dispatch(this.View.UIName);}},
						
					{this.View.RightButton,() =>{
						if(this.View.RightButtonClickAction != null)
							this.View.RightButtonClickAction();
						this.UISignalManager.CloseUISignal.Dispatch(this.View.UIName);}}
				};
								
				base.OnRegister();
			}
		}
		
		public override void OnRemove()
		{
			if (IFix.WrappersManagerImpl.IsPatched(707))
			{
				IFix.WrappersManagerImpl.GetPatch(707).__Gen_Wrap_1(this);
				return;
			}
			else 
			{
				// This mirrors OnRegister: the signal listener is removed and the button map is
				// cleared.
				base.OnRemove();
				this.View.OnClickSignal.RemoveListener(OnClick);
				
				this.ViewEventTriggerActions = null;
			}
		}
	}
}
