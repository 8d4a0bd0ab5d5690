/*
 * Base for scene UI mediators that gives each one the injected scene model and scene signal
 * manager.
 */
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Scene
{
	public abstract class SceneBaseUIMediator : UIMediator
	{
		#region Inject
		[Inject] public SceneModel Model { get; set; }
		[Inject] public SceneSignalManager SignalManager { get; set; }
		#endregion Inject
	}
}
