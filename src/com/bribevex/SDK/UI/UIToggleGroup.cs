/*
 * Radio-style tab group over Toggle components. Awake makes each toggle non-interactable and
 * routes clicks on its Background child through Switch. Switch checks bounds, the current index
 * and an optional veto function before OnToggle sets every isOn state, recolours names, fires
 * OnToggleDelegate and marks the tab as initialised. The Init overloads set how many toggles are
 * visible through ToggleCount, then select a starting index.
 */
using System;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    public class UIToggleGroup : MonoBehaviour
    {
        #region Members

        /// <summary>
        /// -1 means nothing selected; Awake sets it to the last toggle that starts on.
        /// </summary>
        public int ToggleIndex = -1;

        [SerializeField] private Color _toggleOnNameColor = new Color(0.87f, 0.88f, 0.878f);
        [SerializeField] private Color _toggleOffNameColor = new Color(0.14f, 0.14f, 0.14f);
        [SerializeField] private Color _toggleOutlineColor = new Color(0.32f, 0.37f, 0.41f);

        [SerializeField] private Toggle[] _toggles;
        private EventTriggerListener[] _togglesEventTriggerListeners;

        [SerializeField] public Text[] ToggleNames;
        [SerializeField] private bool _isNameColorChange;

        public Toggle[] Toggles { get { return _toggles; } }

        public RectTransform RectTransform { get; private set; }

        private Func<int, bool> _clickPreFunc;

        public delegate void ToggleDelegate(GameObject go, int eventData);

        public ToggleDelegate OnToggleDelegate;

        /// <summary>
        /// One flag per visible toggle, set when that toggle is selected. Rebuilt to all false
        /// whenever Init changes the count.
        /// </summary>
        private bool[] _isIniteds;

        private int _toggleCount;

        #endregion

        #region Init

        public void InitStateReset()
        {
            _isIniteds = new bool[ToggleCount];
            for (int i = 0; i < _isIniteds.Length; i++)
            {
                _isIniteds[i] = false;
            }
        }

        public void SetInitState(int index, bool stage = true)
        {
            // Out-of-range indexes are logged and ignored.
            if (index < 0 || index >= _isIniteds.Length)
            {
                LogManager.LogError("index out rang ,index = ", index);
                return;
            }
            _isIniteds[index] = stage;
        }

        public bool GetInitState(int index)
        {
            if (index < 0 || index >= _isIniteds.Length)
            {
                LogManager.LogError("index out rang ,index = ", index);
                return false;
            }
            return _isIniteds[index];
        }

        public void Init(string[] toggleNames, Func<int, bool> clickPreFunc = null, int toggleIndex = -1)
        {
            _clickPreFunc = clickPreFunc;

            // The count is set before ToggleIndex, so the setter checks the previous index and may
            // switch to 0, firing callbacks, before the requested index is applied. The flags are
            // reset after it so their length matches the new count.
            this.ToggleCount = toggleNames.Length;
            InitStateReset();

            this.ToggleIndex = toggleIndex;

            for (int i = 0; i < ToggleNames.Length; i++)
            {
                if (null == ToggleNames[i]) continue;

                // Name labels past the new count keep their old text.
                if (i < ToggleCount)
                {
                    ToggleNames[i].text = toggleNames[i];
                }
            }

            // isFirst forces the switch even when the index is unchanged, so callbacks fire for
            // the first selection; the default -1 makes Switch return at once.
            Switch(this.ToggleIndex, true);
        }


        public UIToggleGroup Init(Func<int, bool> clickPreFunc, int toggleIndex = 0, int toggleCount = 0)
        {
            _clickPreFunc = clickPreFunc;

            ToggleIndex = toggleIndex;
            // A count of 0 means use every toggle.
            ToggleCount = toggleCount == 0 ? _toggles.Length : toggleCount;
            InitStateReset();

            Switch(ToggleIndex, true);

            return this;
        }

        public void SetClickPreFunc(Func<int, bool> clickPreFunc)
        {
            _clickPreFunc = clickPreFunc;
        }

        public int ToggleCount
        {
            get { return _toggleCount; }
            private set
            {
                // A count larger than the array is clamped to the array length, and then no
                // visibility change or index check happens: 5 toggles asked for 7 gives 5.
                if (_toggles == null || value > _toggles.Length)
                {
                    if (_toggles != null)
                    {
                        _toggleCount = _toggles.Length;
                    }
                    return;
                }
                _toggleCount = value;

                // ensure containing index is valid
                if (ToggleIndex >= value)
                {
                    // The selection moves to 0 when it falls outside the new count, still subject
                    // to Switch's checks and the veto function.
                    Switch(0, false);
                }

                for (int i = 0; i < _toggles.Length; ++i)
                {
                    // Toggles at positions from the count onward are hidden and the rest shown.
                    GameObjectHelper.SetActiveSilent(_toggles[i].gameObject, i < value);
                }
            }
        }

        // Switch with toggleIndex equals currentIndex will not take effect
        public void Switch(int toggleIndex, bool isFirst = false)
        {
            // The bound is the full array length, not ToggleCount, so code can select a hidden
            // toggle.
            if (toggleIndex < 0 || toggleIndex >= _toggles.Length || (toggleIndex == ToggleIndex && !isFirst))
            {
                return;
            }

            // The veto function can refuse a switch, leaving ToggleIndex and every isOn unchanged.
            if (_clickPreFunc != null && !_clickPreFunc(toggleIndex))
            {
                return;
            }

            ToggleIndex = toggleIndex;
            OnToggle(toggleIndex);
        }

        public void Awake()
        {
            RectTransform = this.GetComponent<RectTransform>();
            if (_toggles == null)
            {
                return;
            }
            _toggleCount = _toggles.Length;
            InitStateReset();
            _togglesEventTriggerListeners = new EventTriggerListener[_toggles.Length];
            
            for (var i = 0; i < _toggles.Length; i++)
            {
                // With the Toggle non-interactable, isOn changes only through OnToggle, and clicks
                // reach Switch through the listener on the Background child.
                _toggles[i].interactable = false;
                _togglesEventTriggerListeners[i] = GameObjectHelper.TouchComponent<EventTriggerListener>(_toggles[i].transform.Find("Background").gameObject);
                // A copy of i is needed because a for loop shares one variable; without it every
                // closure would see the final value.
                var i1 = i;
                _togglesEventTriggerListeners[i].OnClickDelegate = delegate
                {
                    Switch(i1, false);
                };

                if (_isNameColorChange && ToggleNames.Length > i)
                {
                    ToggleNames[i].color = _toggles[i].isOn ? _toggleOnNameColor : _toggleOffNameColor;
                    ToggleNames[i].GetComponent<Outline>().effectColor = _toggleOutlineColor;
                }

                if (_toggles[i].isOn)
                {
                    // If several toggles start on, the last one wins.
                    ToggleIndex = i;
                }
            }
        }

        public void OnToggle(int toggleIndex)
        {
            for (var i = 0; i < _toggles.Length; i++)
            {
                if (toggleIndex == i)
                {
                    _toggles[i].isOn = true;
                    ToggleIndex = i;
                    // The delegate runs before SetInitState, so inside it GetInitState(i) still
                    // tells whether this tab was opened before.
                    if (OnToggleDelegate != null) OnToggleDelegate(_toggles[i].gameObject, i);
                    SetInitState(ToggleIndex, true);
                }
                else
                {
                    _toggles[i].isOn = false;
                }

                if (_isNameColorChange && ToggleNames.Length > i)
                {
                    ToggleNames[i].color = _toggles[i].isOn ? _toggleOnNameColor : _toggleOffNameColor;
                    ToggleNames[i].GetComponent<Outline>().effectColor = _toggleOutlineColor;
                }
            }
        }

        public EventTriggerListener GetEventTriggerListener(int index)
        {
            // Returns null when Awake built no listeners or the index is out of range.
            if (_togglesEventTriggerListeners == null || (index < 0 || index >= _togglesEventTriggerListeners.Length)) return null;

            return _togglesEventTriggerListeners[index];
        }

        #endregion
    }

}
