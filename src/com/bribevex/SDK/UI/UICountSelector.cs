/*
 * Count picker with small and big step buttons. Init labels the buttons, stores the default,
 * maximum and display options, and draws the value. Every later click goes through the
 * CurrentCount setter, which clamps the value, redraws it and fires the change callback. The value
 * is shown either as "current/max" or as the current number coloured red once it reaches a
 * threshold.
 */
using System;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    public class UICountSelector : AutoInjectUI
    {
        public delegate void MyonClickDelegate();

        [AutoUIInject]
        public Text Value;

        [AutoUIInject]
        public EventTriggerListener IncreaseSmall;

        [AutoUIInject]
        public EventTriggerListener IncreaseBig;

        [AutoUIInject]
        public EventTriggerListener DecreaseSmall;

        [AutoUIInject]
        public EventTriggerListener DecreaseBig;

        [AutoUIInject("IncreaseSmall/Text")]
        public Text IncreaseSmallText;

        [AutoUIInject("IncreaseBig/Text")]
        public Text IncreaseBigText;

        [AutoUIInject("DecreaseSmall/Text")]
        public Text DecreaseSmallText;

        [AutoUIInject("DecreaseBig/Text")]
        public Text DecreaseBigText;

        private MyonClickDelegate _myonClickDelegate;

        private int _maxCount;

        private bool _isShowMaxCoune;
        public int SmallCount = 1;
        public int BigCount = 10;

        private int _textChangeColorValue;

        private int _currentCount;
        private int _defaultCount;

        public int MaxCount
        {
            get { return _maxCount; }
            set
            {
                _maxCount = value;
                // Changing the maximum redraws the value but does not re-clamp the current count.
                UpdateValue();
            }
        }

        public int CurrentCount
        {
            get { return _currentCount; }
            set
            {
                _currentCount = value;
                // A value below 1 falls back to the default count, not to 1: default 5, current 3,
                // a big decrease of 10 gives -7, which becomes 5.
                if (_currentCount < 1)
                {
                    _currentCount = _defaultCount;
                }
                // Above the maximum the value is capped at it, or at 1 when the maximum is 0 or
                // less.
                if (_currentCount > _maxCount)
                {
                    _currentCount = Math.Max(1, _maxCount);
                }
                UpdateValue();

                // Fires on every assignment, even when clamping leaves the value unchanged.
                if (_myonClickDelegate != null)
                {
                    _myonClickDelegate();
                }
            }
        }

        void Start()
        {
            // Each handler reads SmallCount or BigCount at click time and assigns through the
            // setter, so clamping and the callback apply to every click.
            IncreaseSmall.OnClickDelegate += delegate
            {
                CurrentCount += SmallCount;
            };

            IncreaseBig.OnClickDelegate += delegate
            {
                CurrentCount += BigCount;
            };

            DecreaseSmall.OnClickDelegate += delegate
            {
                CurrentCount -= SmallCount;
            };

            DecreaseBig.OnClickDelegate += delegate
            {
                CurrentCount -= BigCount;
            };
        }

        public void Init(int maxCount, int defaultCount = 1, MyonClickDelegate myonClickDelegate = null, bool isShowMaxValue = true,
            int textChangeColorValue = int.MaxValue)
        {
            // Button labels are built from the step sizes as they are at Init, so changing
            // SmallCount or BigCount later does not relabel them.
            this.IncreaseSmallText.text = ManagerMediator.TextDict.GetString(TextDictType.Plus, SmallCount.ToString());
            this.DecreaseSmallText.text = ManagerMediator.TextDict.GetString(TextDictType.Minus, SmallCount.ToString());

            this.IncreaseBigText.text = ManagerMediator.TextDict.GetString(TextDictType.Plus, BigCount.ToString());
            this.DecreaseBigText.text = ManagerMediator.TextDict.GetString(TextDictType.Minus, BigCount.ToString());

            _isShowMaxCoune = isShowMaxValue;
            _textChangeColorValue = textChangeColorValue;
            _defaultCount = defaultCount;
            // Fields are written directly here, skipping the setter's clamping, so a default above
            // maxCount is shown as given.
            _currentCount = _defaultCount;
            _maxCount = maxCount;
            UpdateValue();
            // The new callback runs once before it is stored, and it replaces any earlier one.
            if (myonClickDelegate != null) myonClickDelegate();
            _myonClickDelegate = myonClickDelegate;
        }

        private void UpdateValue()
        {
            // Red starts once the count reaches the threshold: threshold 5 colours 5 and above.
            // The int.MaxValue default leaves it white in practice.
            var color = _textChangeColorValue <= _currentCount ? "#FF0000" : "#FFFFFF";
            var text = StringUtils.FormatColor(_currentCount.ToString(), color);
            // The coloured text is used only without the maximum; the "current/max" form carries
            // no colour.
            Value.text = _isShowMaxCoune ? StringUtils.LinkText(_currentCount, "/", _maxCount) : text;
        }
    }
}
