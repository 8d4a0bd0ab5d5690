/*
 * Wires a MessageTextBoxUIView for the UI framework so that its Quit trigger closes the box by
 * dispatching a close signal with the view's UI name. OnRemove detaches the click listener and
 * drops the trigger map.
 */
using System;
using IFix;
using com.bribevex.Context.UI;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK.UI;
namespace com.bribevex.Context.UI
{
	public class MessageTextBoxUIMediator : UIBaseUIMediator
	{
		
		[Inject]
		public MessageTextBoxUIView View
		{
			set;
			get;
		}
		
		public override void OnRegister()
		{
			// A registered IFix patch for id 710 runs instead, and neither the listener nor the
			// trigger map is set up.
			if (IFix.WrappersManagerImpl.IsPatched(710))
			{
				IFix.WrappersManagerImpl.GetPatch(710).__Gen_Wrap_1(this);
				return;
			}
			else 
			{
				this.View.OnClickSignal.AddListener(OnClick);
				
				this.ViewEventTriggerActions = new Dictionary<EventTriggerListener,Action>()
				{
					{this.View.Quit,() =>{ this.UISignalManager.CloseUISignal.Dispatch(this.View.UIName);}},
				};
				
				base.OnRegister();
			}
		}
		
		public override void OnRemove()
		{
			if (IFix.WrappersManagerImpl.IsPatched(713))
			{
				IFix.WrappersManagerImpl.GetPatch(713).__Gen_Wrap_1(this);
				return;
			}
			else 
			{
				// This undoes OnRegister in reverse, so a re-register starts from an empty map.
				base.OnRemove();
				this.View.OnClickSignal.RemoveListener(OnClick);
				
				this.ViewEventTriggerActions = null;
			}
		}
	}
}
