/*
 * Drives the scene loading screen. On show, it may reset the stored progress, and it hides the
 * slider when the app config reports the next version. Once preloading is complete, it picks a
 * random background pair and a random hint from the loading tables. Each update moves the slider
 * toward the progress of the load task queue without ever letting it fall.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.SDK;

namespace com.bribevex.Context.Game.Scene
{
	public class SceneLoadingUIView : SceneBaseUIView
	{
		#region AutoUIInject
		[AutoUIInject] public Slider Slider;
		[AutoUIInject("Bg/BackgroundLeft")] public Image BackgroundLeft;
		[AutoUIInject("Bg/BackgroundRight")] public Image BackgroundRight;
		[AutoUIInject] public Text Tip;
		#endregion AutoUIInject
		
		/// <summary>
		/// The field is static, so progress survives closing and reopening the screen and is shared
		/// by every instance; Refresh decides whether a new showing starts at zero.
		/// </summary>
		private static float _percent;

		protected override void InitAfterShow()
		{
			base.InitAfterShow();
			this.Refresh(Singleton<SceneModel>.Instance.NextIsNotResetScrollValue);
			if (ConfigManager.AppInfoConfig.IsNextVersion())
			{
				GameObjectHelper.SetActiveSilent(this.Slider.gameObject, false);
			}

			if (Singleton<SceneModel>.Instance.IsPreloadComplete)
			{
				var count = ManagerMediator.DataManager.GetTableRowCount<TableTemplateLoading>();
				// Random.Range with int bounds excludes the upper bound, so the index stays
				// between 0 and count minus one.
				var index = UnityEngine.Random.Range(0, count);
				var template = ManagerMediator.DataManager.GetTableDataByLine<TableTemplateLoading>(index);
				RSpriteLoader.SetSprite(this.BackgroundLeft, template.IconLeft);
				RSpriteLoader.SetSprite(this.BackgroundRight, template.IconRight);

				var count2 = ManagerMediator.DataManager.GetTableRowCount<TableTemplateLoadingText>();
				var index2 = UnityEngine.Random.Range(0, count2);
				var template2 = ManagerMediator.DataManager.GetTableDataByLine<TableTemplateLoadingText>(index2);
				this.Tip.text = template2.Hint;
			}
		}

		/// <summary>
		/// This override has an empty body and no base call, so the base version does not run for
		/// this view.
		/// </summary>
		protected override void AfterInitAfterShow()
		{
		}

		protected override void UpdateView(float deltaTimeInSecond)
		{
			// There is nothing to show until a scene load has put a task queue on the model.
			if (Singleton<SceneModel>.Instance.LoadSceneTaskQueue == null)
			{
				return;
			}
			// Keeping the maximum stops the bar from moving back; for example, a stored 0.6 and a
			// queue value of 0.4 leaves 0.6.
			_percent = System.Math.Max(_percent, Singleton<SceneModel>.Instance.LoadSceneTaskQueue.ProcessedPercent);
			this.UpdateProgress(_percent);
		}
		
		private void UpdateProgress(float percent)
		{
			// The value is truncated to a whole percent and capped at 100. For example, 0.756
			// gives 75 and then 0.75, and 1.2 gives 120, which is capped to 100 and becomes 1.0.
			this.Slider.value = System.Math.Min((long)(percent*100), 100) * 0.01f;
		}

		public void Refresh(bool nextIsNotResetScrollValue)
		{
			// On show, this receives the model's NextIsNotResetScrollValue; when that is false,
			// the bar starts over at zero.
			if (!nextIsNotResetScrollValue)
			{
				_percent = 0;
			}
			this.UpdateProgress(_percent);
		}
	}
}
