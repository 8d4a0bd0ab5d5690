/*
 * Parameterless signal type that the player context takes as its start signal.
 */
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game.Player
{
	public class PlayerStartSignal : Signal
	{
	}
}
