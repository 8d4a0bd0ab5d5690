/*
 * Mediator for the scene loading screen, which forwards view clicks to OnClick and unsubscribes
 * after the base teardown on removal. It sets no trigger actions, so clearing the map only resets
 * the inherited field.
 */
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Scene
{
	public class SceneLoadingUIMediator : SceneBaseUIMediator
	{
		#region Inject
		[Inject] public SceneLoadingUIView View { get; set; }
		#endregion Inject

		public override void OnRegister()
		{
			this.View.OnClickSignal.AddListener(this.OnClick);
			base.OnRegister();
		}
		
		public override void OnRemove()
		{
			base.OnRemove();
			this.View.OnClickSignal.RemoveListener(this.OnClick);
			this.ViewEventTriggerActions = null;
		}
	}
}
