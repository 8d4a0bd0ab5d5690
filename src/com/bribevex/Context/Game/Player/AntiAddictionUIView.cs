/*
 * Displays the anti-addiction panel, with a Sure button and a Tip text found by path under Panel.
 * After showing, it formats the end time held by the anti-addiction manager. On hiding, it removes
 * the entry stored under its time key from the countdown manager.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Player
{
	public class AntiAddictionUIView : PlayerBaseUIView
	{
		#region AutoUIInject
		[AutoUIInject("Panel/Sure")] public EventTriggerListener Sure;
		[AutoUIInject("Panel/Tip")] public Text Tip;
		#endregion AutoUIInject

		private string _timeKey;
		
		protected override void InitAfterShow()
		{
			base.InitAfterShow();
			SystemTimeManager.GetTimeYearMonthDayHourMinuteSecondFormat(Singleton<AntiAddictionManager>.Instance.EndTime);
		}
		
		protected override void OnHide()
		{
			base.OnHide();
			Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc(this._timeKey);
		}
	}
}
