/*
 * Empty base for scene UI views; unlike the mediator base, it injects nothing.
 */
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Scene
{
	public abstract class SceneBaseUIView : UIView
	{
	}
}
