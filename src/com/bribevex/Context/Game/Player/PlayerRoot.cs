/*
 * Unity entry point whose Awake creates the player context, passing this component as the
 * context's view.
 */
using UnityEngine;

namespace com.bribevex.Context.Game.Player
{
	public class PlayerRoot : ContextRoot<PlayerRoot, PlayerContext>
	{
		private void Awake()
		{
			Context = new PlayerContext(this);
		}
	}
}
