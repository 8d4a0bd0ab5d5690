/*
 * Builds the player context. It maps the player signal manager and model singletons together with
 * the start command, then binds the anti-addiction and real-name authentication views to their
 * mediators.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.Context.Game.Player
{
	public class PlayerContext : SignalMVCSContext<PlayerStartSignal>
	{
		public PlayerContext(MonoBehaviour view) : base(view)
		{
		}
		
		protected override void MapBindings()
		{
			this.MapBindings<PlayerSignalManager, PlayerModel, PlayerStartCommand>(
				PlayerSignalManager.Instance, PlayerModel.Instance);
			//界面
			this.BindUIView<AntiAddictionUIView, AntiAddictionUIMediator>();
			this.BindUIView<RealNameAuthenticationUIView, RealNameAuthenticationUIMediator>();
		}
	}
}
