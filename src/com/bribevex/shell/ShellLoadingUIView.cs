/*
 * Shows the shell's loading screen: a tip text and a slider whose value is rounded down to whole
 * percents. StartToLoadResource shows the slider and starts a coroutine that advances it by Speed
 * each frame until it reaches 1, then hides it; EndToLoadResource sets it to full.
 */
using com.bribevex.Common;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.shell
{
    public class ShellLoadingUIView : MonoBehaviour
    {
        [SerializeField]
        private Slider _slider;

        public Text Tip;

        /// <summary>
        /// Amount that UpdateProgressSelf adds to the slider on each frame.
        /// </summary>
        private const float Speed = 0.02f;

        public void Show()
        {
            gameObject.SetActive(true);
            Tip.gameObject.SetActive(true);
            _slider.value = 0;
            _slider.gameObject.SetActive(false);
        }

        /// <summary>
        /// An undefined enum value returns without showing anything; the tip text itself isn't
        /// changed here.
        /// </summary>
        public void ShowTip(ShellTextDictType shellTextDictType, params object[] param)
        {
            if (!TypeUtils.IsEnumDefined(shellTextDictType))
            {
                return;
            }

            Tip.gameObject.SetActive(true);
        }

        public void ShowProgress(float percent, ShellTextDictType shellTextDictType, params object[] param)
        {
            if (!TypeUtils.IsEnumDefined(shellTextDictType))
            {
                return;
            }
            _slider.gameObject.SetActive(true);
            UpdateProgress(percent);
        }

        public void HideProgress()
        {
            _slider.gameObject.SetActive(false);
        }

        public void StartToLoadResource()
        {
            ShowProgress(0, ShellTextDictType.LoadingResource);
            ContextEntranceUtils.StaticStartCoroutine(UpdateProgressSelf());
        }

        public void EndToLoadResource()
        {
            ContextEntranceUtils.StaticStopCoroutine(UpdateProgressSelf());
            UpdateProgress(1.0f);
        }

        private IEnumerator UpdateProgressSelf()
        {
            while (true)
            {
                UpdateProgress(_slider.value + Speed);
                if (_slider.value >= 1)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
            _slider.gameObject.SetActive(false);
        }

        /// <summary>
        /// Truncates to whole percents and caps at 1: 0.257 gives 25 and so 0.25, while 1.3 gives
        /// 100 and so 1.0.
        /// </summary>
        private void UpdateProgress(float percent)
        {
            _slider.value = Math.Min((long)(percent * 100), 100) * 0.01f;
        }
    }
}
