/*
 * Shows the role's TiLi and gold in a title bar and runs a TiLi recovery countdown. Refresh writes
 * both values. While TiLi is under the configured maximum, it also registers a callback with the
 * countdown manager under the given key. Each call lets the model update TiLi, then shows the time
 * left or, once full, shows the full text and drops the key. Close drops the same key, and
 * RefreshGold animates gold changes.
 */
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Context.Game.Eliminate;
using com.bribevex.Common;
using Text = UnityEngine.UI.Text;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 标题元素界面
    /// </summary>
    public class UITitleElementView : UIElementView
    {
        [AutoUIInject("TiLi/Value")]
        public Text TiLiValue;
        [AutoUIInject("TiLi/State")]
        public Text TiLiState;
        [AutoUIInject("TiLi/EventIcon")]
        public EventTriggerListener GetTiLi;

        [AutoUIInject("Gold/Value")]
        public Text GoldValue;
        [AutoUIInject("Gold/Icon")]
        public Transform GoldIcon;

        [AutoUIInject("TiLi/Icon")]
        public RectTransform TiLiIcon;

        public UITitleElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }

		private string _timeKey;
		public void Refresh(string timeKey)
        {
            // Kept so the callback and Close unregister the same timer.
            _timeKey = timeKey;
            // The shown value adds ExtraTiLi, while the full checks compare TiLi alone with the
            // maximum.
            LanguageManager.SetText(TiLiValue, (Singleton<EliminateModel>.Instance.Role.TiLi + Singleton<EliminateModel>.Instance.Role.ExtraTiLi).ToString());
            LanguageManager.SetText(GoldValue, Singleton<EliminateModel>.Instance.Role.Gold.ToString());
        
	        if (Singleton<EliminateModel>.Instance.Role.TiLi >= ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount)
	        {
		        LanguageManager.SetText(TiLiState,ManagerMediator.TextDict.GetString(TextDictType.AlreadyFull));
	        }
	        else
	        {
		        Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc(timeKey, Singleton<EliminateModel>.Instance.RemainRecoverTiLiTime,
			        pTime =>
			        {
				        if (pTime <= 0)
				        {
					        Singleton<EliminateModel>.Instance.SetTiLiAndStartRecoverTime();
					        LanguageManager.SetText(TiLiState,ManagerMediator.TextDict.GetString(TextDictType.AlreadyFull));
					        LanguageManager.SetText(TiLiValue, (Singleton<EliminateModel>.Instance.Role.TiLi + Singleton<EliminateModel>.Instance.Role.ExtraTiLi).ToString());
					        return;
				        }

				        Singleton<EliminateModel>.Instance.SetTiLiAndStartRecoverTime();
				        LanguageManager.SetText(TiLiValue, (Singleton<EliminateModel>.Instance.Role.TiLi + Singleton<EliminateModel>.Instance.Role.ExtraTiLi).ToString());

				        if (Singleton<EliminateModel>.Instance.Role.TiLi >= ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount)
				        {
					        LanguageManager.SetText(TiLiState,ManagerMediator.TextDict.GetString(TextDictType.AlreadyFull));
							Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc(_timeKey);
							return;
				        }

				        // Subtracts the recovery time of every point after the next one from
				        // pTime. Example: maximum 10, TiLi 7, 300 seconds per point and pTime 1000
				        // give 1000 - (10 - 7 - 1) * 300 = 400 seconds shown.
				        int nSecond = pTime - (ManagerMediator.ConfigManager.GameConstantsConfig.MaxTiLiCount - Singleton<EliminateModel>.Instance.Role.TiLi - 1)*ManagerMediator.ConfigManager.GameConstantsConfig.EveryoneTiLiRecoverTime;
			
				        LanguageManager.SetText(TiLiState,SystemTimeManager.GetTimeHourMinuteSecondFormat(nSecond));
			        });
            }

			// Each Refresh replaces the click handler rather than adding another; a click plays
			// the button sound and opens the GetTiLi UI.
			GetTiLi.OnClickDelegate = (go, data) =>
	        {
		        ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
		        GetTiLiEvent();
	        };
        }
        
        public void RefreshGold()
        {
            // Tweens from the number currently in the label to the model's gold over 0.5 seconds
            // with OutQuad, truncating each step to an int.
            TweenBase.DoValueActing(value =>
            {
                LanguageManager.SetText(GoldValue, ((int) value).ToString());
            }, StringUtils.ToInt(GoldValue.text), Singleton<EliminateModel>.Instance.Role.Gold, 0.5f,DG.Tweening.Ease.OutQuad);
        }

	    public void Close()
	    {
			// Stops the countdown registered by Refresh, so its callback no longer writes to these
			// labels.
			Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc(_timeKey);
	    }

	    public void GetTiLiEvent()
	    {
		    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam{UIName = UIDefine.Name.GetTiLi});
	    }
		   
    }
}
