/*
 * Holds the scene signals, of which only the command group has members. SceneContext binds the
 * change, load, preload and show-or-hide loading signals to commands. The bool carried by the
 * show-or-hide signal becomes the injected IsShow of ShowOrHideSceneLoadingCommand.
 */
using com.bribevex.Common;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game.Scene
{
	public class SceneSignalManager : Singleton<SceneSignalManager>
	{
		public readonly CommandManager CommandSignalManager = new CommandManager();
		public readonly ViewManager ViewSignalManager = new ViewManager();
		public readonly ServiceManager ServiceSignalManager = new ServiceManager();

		public class CommandManager
		{
			public readonly Signal<ChangeSceneCommand.CommandParam> ChangeSceneSignal = new Signal<ChangeSceneCommand.CommandParam>();
			public readonly Signal LoadSceneSignal = new Signal();
			public readonly Signal PreloadSceneSignal = new Signal();
			public readonly Signal OnLoadSceneFinishStep1Signal = new Signal();
			public readonly Signal OnLoadSceneFinishStep2Signal = new Signal();
			public readonly Signal OnAfterShowCameraSignal = new Signal();
			public readonly Signal<bool> ShowOrHideSceneLoadingSignal = new Signal<bool>();
		}

		public class ViewManager
		{
		}

		public class ServiceManager
		{
		}
	}
}
