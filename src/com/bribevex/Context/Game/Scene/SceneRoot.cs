/*
 * Unity entry point whose Awake creates the scene context, passing this component as the context's
 * view.
 */
using UnityEngine;

namespace com.bribevex.Context.Game.Scene
{
	public class SceneRoot : ContextRoot<SceneRoot, SceneContext>
	{
		private void Awake()
		{
			Context = new SceneContext(this);
		}
	}
}
