/*
 * Base for player commands that injects the shared player model, the player signal manager and the
 * IGSService instance.
 */
using com.bribevex.Common;

namespace com.bribevex.Context.Game.Player
{
	public abstract class PlayerBaseCommand : CommandBase
	{
		#region Inject
		[Inject] public PlayerModel Model { get; set; }
		[Inject] public PlayerSignalManager SignalManager { get; set; }
		[Inject] public IGSService Service { get; set; }
		#endregion Inject
	}
}
