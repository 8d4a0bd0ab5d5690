/*
 * Opens or closes the scene loading screen according to the injected IsShow flag. A hide closes
 * the screen at once when no delay is set, and otherwise closes it through a task queue group
 * named LoadingView. A show stops that group first.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Scene
{
	public class ShowOrHideSceneLoadingCommand : SceneBaseCommand
	{
		#region Inject
		[Inject] public bool IsShow { get; set; }
		#endregion Inject

		public override void Execute() 
		{
			if (this.IsShow)
			{
				// Stopping the group first keeps a pending delayed close from shutting the screen
				// that is about to open.
				ManagerMediator.TaskQueueManager.StopGroup("LoadingView");
				if (!Singleton<SceneModel>.Instance.IsFirstEnterScene)
				{
					Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam{ UIName = UIDefine.Name.SceneLoading });
				}
				this.Model.NextIsNotResetScrollValue = false;
			}
			else
			{
				if (MathUtils.IsEqual(this.Model.NextLoadingCloseDelayTime, 0))
				{
					Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.SceneLoading);
				}
				else
				{
					ManagerMediator.TaskQueueManager.Create("LoadingView")
						.AddTaskQueue(() => { }, this.Model.NextLoadingCloseDelayTime)
						.Start(() => 
					{
						Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.SceneLoading);
						// The delay is reset only inside this callback, so it carries over to the
						// next hide if the callback never runs.
						Model.NextLoadingCloseDelayTime = 0;
					});
				}
			}
		}
	}
}
