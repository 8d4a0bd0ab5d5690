/*
 * Base for player UI views that gives each view the injected player model and player signal
 * manager.
 */
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Player
{
	public abstract class PlayerBaseUIView : UIView
	{
		#region Inject
		[Inject] public PlayerModel Model { get; set; }
		[Inject] public PlayerSignalManager SignalManager { get; set; }
		#endregion Inject
	}
}
