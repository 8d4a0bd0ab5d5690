/*
 * Shows an anti-addiction notice whose Sure button closes the panel and then asks the persistent
 * platform device to quit the application. Registration subscribes the click handler and fills the
 * trigger map. Removal undoes both after the base teardown.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Player
{
	public class AntiAddictionUIMediator : PlayerBaseUIMediator
	{
		#region Inject
		[Inject] public AntiAddictionUIView View { get; set; }
		#endregion Inject
	
		public override void OnRegister()
		{
			this.View.OnClickSignal.AddListener(this.OnClick);
			this.ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action>
			{
				{ this.View.Sure, () =>
				{
					this.UISignalManager.CloseUISignal.Dispatch(this.View.UIName);
					UnitySingletonPersistent<PlatformDevice>.Instance.QuitApp();
				}},
			};
			base.OnRegister();
		}
		
		public override void OnRemove()
		{
			base.OnRemove();
			this.View.OnClickSignal.RemoveListener(this.OnClick);
			// Clearing the map drops the closure that captures this mediator and its view.
			this.ViewEventTriggerActions = null;
		}
	}
}
