/*
 * A Slider that also shows "current/max" text, a percentage and a secondary "pre" bar whose width
 * follows pre/max. Hiding the text through SetValue reveals the optional _max object instead,
 * because SetValue calls Max(!isShowText).
 */
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    [RequireComponent(typeof(Slider))]
    public class UITextSlider : Slider
    {
        [SerializeField]
        RectTransform _pre;        
        [SerializeField]
        Text _percentRect;
        [SerializeField]
        Text _percentValueRect;
        [SerializeField]
        GameObject _max;

        /// <summary>
        /// With wholeNumbers on, the getter rounds, so the percentage text below works from a
        /// rounded value.
        /// </summary>
        public override float value
        {
            get
            {
                if (wholeNumbers)
                {
                    return Mathf.Round(base.value);
                }
                else
                {
                    return base.value;
                }
            }
            set { base.value = value; }
        }

        public void SetValue(long current, long max,long pre = 0, bool isShowText = true, string text = null)
        {
            Max(!isShowText);

            if (null != _percentValueRect)
            {
                if (isShowText)
                {
                    // The text argument overrides everything. Otherwise a non-zero pre replaces
                    // current in the numerator, for example "60/120" instead of "30/120".
                    _percentValueRect.text = text ?? (((pre == 0?current : pre) + "/" + max));
                }
            }

            // The ratio is divided in double and then stored through Slider.value, which clamps to
            // the slider's min and max.
            value = (float)((double)current).SafeDivideDouble(max);

            if (null != _percentRect)
            {
                if (isShowText)
                {
                    // The slider value is read back and truncated: 0.256 shows "25%".
                    _percentRect.text = (long)(value * 100) + "%";
                }
            }

            if (_pre != null)
            {
                // Example: slider width 400 with pre 60 of max 120 gives 200. The ratio is clamped
                // to 0 to 1 so the bar never exceeds the slider.
                float x = GetComponent<RectTransform>().sizeDelta.x * Mathf.Clamp(((float)pre).SafeDivideFloat(max),0,1);
                _pre.sizeDelta = new Vector2(x, _pre.sizeDelta.y);
            }
        }

        /// <summary>
        /// isMax shows the _max object and hides both texts. Passing false reverses this. Missing
        /// references are skipped.
        /// </summary>
        public void Max(bool isMax = true)
        {
            if (null != _percentRect)
            {
                GameObjectHelper.SetActiveSilent(_percentRect.gameObject, !isMax);
            }

            if (null != _percentValueRect)
            {
                GameObjectHelper.SetActiveSilent(_percentValueRect.gameObject, !isMax);
            }
            if(_max != null)
            {
                GameObjectHelper.SetActiveSilent(_max, isMax);
            }

        }
    }
}
