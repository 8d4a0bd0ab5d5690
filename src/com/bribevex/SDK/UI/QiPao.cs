/*
 * Cycles a tween-driven bubble between shown and hidden states, using Unity's Invoke scheduling
 * with random durations. Play waits a delay and then calls Show. Show plays the tween forward and
 * schedules Hide, which reverses the tween and schedules Show again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
	public class QiPao : MonoBehaviour
	{
		[SerializeField]
		private float _delayTime = 3f;

		[SerializeField]
		private float _showMinTime = 3f;

		[SerializeField]
		private float _showMaxTime = 5f;

		[SerializeField]
		private float _hideMinTime = 2f;

		[SerializeField]
		private float _hideMaxTime = 4f;

        [SerializeField]
        private bool _isUseEnum = true;

		[SerializeField]
		private bool _isAuto;

		[SerializeField]
		private Tween _tween;

		[SerializeField]
		private Text _content;

		System.Action _startAction;
		System.Action _endAction;

		void OnEnable()
		{
			if (!_isAuto)
			{
				return;
			}
			Play();
		}

        public void Play()
        {
            // Restarting cancels any scheduled cycle first, so two loops never run at once.
            if (IsInvoking())
            {
                Stop();
            }
            Invoke("Show", _delayTime);
		}

		void Show()
		{
			if (_startAction != null)
			{
				_startAction();
			}

			_tween.PerformActing();

			float time;

			// For example, 3 and 5 give a show time anywhere from 3 to 5 seconds.
			time = UnityEngine.Random.Range(_showMinTime, _showMaxTime);

			Invoke("Hide", time);
		}

		void Hide()
		{
			if (_endAction != null)
			{
				_endAction();
			}

			_tween.PerformReverseActing();

			float time;

			time = UnityEngine.Random.Range(_hideMinTime, _hideMaxTime);

			Invoke("Show", time);
		}

        public void Stop()
        {
            CancelInvoke();
            // Scale goes back to the tween's start value, leaving the bubble in its initial state.
            _tween.GetComponent<RectTransform>().localScale = (Vector3)_tween.TweenData.From;
            _tween.KillActing();
            _startAction = null;
            _endAction = null;
        }

		void OnDisable()
		{
			if (!_isAuto)
			{
				return;
			}
			// Only auto mode cancels here, so manual callers must call Stop themselves.
			CancelInvoke();
		}
	}
}
