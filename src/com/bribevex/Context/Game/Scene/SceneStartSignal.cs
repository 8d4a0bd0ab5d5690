/*
 * Parameterless signal that the scene context dispatches once its Start has run.
 */
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game.Scene
{
	public class SceneStartSignal : Signal
	{
	}
}
