/*
 * Builds and starts the scene context. The bindings map the scene signal manager, the model and
 * the start command, the loading view with its mediator, and four command signals to their
 * commands. Start then dispatches the start signal it takes from the injection binder.
 */
using UnityEngine;

namespace com.bribevex.Context.Game.Scene
{
	public class SceneContext : SignalMVCSContext<SceneStartSignal>
	{
		public SceneContext(MonoBehaviour view) : base(view)
		{
		}

		public override strange.extensions.context.api.IContext Start()
		{
			base.Start();
			// The start signal fires only after base.Start has returned, so the context's own
			// start-up is complete before anything reacts to it.
			this.InjectionBinder.GetInstance<SceneStartSignal>().Dispatch();
			return this;
		}

		protected override void MapBindings()
		{
			this.MapBindings<SceneSignalManager, SceneModel, SceneStartCommand>(
				SceneSignalManager.Instance, SceneModel.Instance);
			//界面
			this.BindUIView<SceneLoadingUIView, SceneLoadingUIMediator>();
			//命令
			this.CommandBinder.Bind(SceneSignalManager.Instance.CommandSignalManager.ChangeSceneSignal).To<ChangeSceneCommand>();
			this.CommandBinder.Bind(SceneSignalManager.Instance.CommandSignalManager.LoadSceneSignal).To<LoadSceneCommand>();
			this.CommandBinder.Bind(SceneSignalManager.Instance.CommandSignalManager.PreloadSceneSignal).To<PreloadSceneCommand>();
			this.CommandBinder.Bind(SceneSignalManager.Instance.CommandSignalManager.ShowOrHideSceneLoadingSignal).To<ShowOrHideSceneLoadingCommand>();
		}
	}
}
