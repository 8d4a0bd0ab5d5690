/*
 * Count picker with fixed steps of 1, 10 and 50. Init caps the largest allowed value at 50, and
 * the CurrentCount setter clamps each change, redraws the plain number and fires the callback.
 */
using System;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    public class UICountSelectorBig : AutoInjectUI
    {
        /// <summary>
        /// Serves both as the step of the fifty buttons and as the ceiling for the allowed value.
        /// </summary>
        private const int GlobalMaxCount = 50;

        public delegate void MyonClickDelegate();

        [AutoUIInject]
        public Text Value;

        [AutoUIInject]
        public EventTriggerListener IncreaseOne;

        [AutoUIInject]
        public EventTriggerListener IncreaseTen;

        [AutoUIInject]
        public EventTriggerListener DecreaseOne;

        [AutoUIInject]
        public EventTriggerListener DecreaseTen;

        [AutoUIInject]
        public EventTriggerListener DecreaseFifty;

        [AutoUIInject]
        public EventTriggerListener IncreaseFifty;

        private MyonClickDelegate _myonClickDelegate;

        private int _maxCount;

        private int _maxChangeCount;

        private int _currentCount;

        public int CurrentCount
        {
            get { return _currentCount; }
            set
            {
                _currentCount = value;
                if (_currentCount < 1)
                {
                    // The lower bound is always 1, whatever the default count.
                    _currentCount = 1;
                }
                // The upper bound is the capped change limit, not _maxCount, and applies only when
                // _maxCount is non-zero: maxCount 100 and maxChangeCount 80 give a cap of 50, so
                // 30 plus 50 becomes 50.
                if (_maxCount != 0 && _currentCount > _maxChangeCount)
                {
                    _currentCount = Math.Max(1, _maxChangeCount);
                }
                UpdateValue();

                if (_myonClickDelegate != null)
                {
                    _myonClickDelegate();
                }
            }
        }

        void Start()
        {
            IncreaseOne.OnClickDelegate += delegate
            {
                CurrentCount += 1;
            };

            IncreaseTen.OnClickDelegate += delegate
            {
                CurrentCount += 10;
            };

            IncreaseFifty.OnClickDelegate += delegate
            {
                CurrentCount += GlobalMaxCount;
            };

            DecreaseOne.OnClickDelegate += delegate
            {
                CurrentCount -= 1;
            };

            DecreaseTen.OnClickDelegate += delegate
            {
                CurrentCount -= 10;
            };

            DecreaseFifty.OnClickDelegate += delegate
            {
                CurrentCount -= GlobalMaxCount;
            };

        }

        public void Init(int maxCount, int maxChangeCount, int defaultCount = 1, MyonClickDelegate myonClickDelegate = null)
        {
            // Init writes the count directly, skipping the setter's clamping, so a default above
            // the cap is shown as given.
            _currentCount = defaultCount;
            _maxCount = maxCount;
            // The cap never exceeds 50: 80 gives 50, 20 stays 20.
            _maxChangeCount = Math.Min(maxChangeCount, GlobalMaxCount);
            UpdateValue();
            // The new callback runs once before it is stored, and it replaces any earlier one.
            if (myonClickDelegate != null) myonClickDelegate();
            _myonClickDelegate = myonClickDelegate;
        }

        private void UpdateValue()
        {
            Value.text = _currentCount.ToString();
        }

    }
}
