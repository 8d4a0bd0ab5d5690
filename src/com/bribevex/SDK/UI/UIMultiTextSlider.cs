/*
 * Shows one value spread across consecutive sections using two fill images: _down is the full or
 * partial base bar and _up fills the current section on top. SetValue walks the sections,
 * subtracting each section's maximum from the value until it is used up, so only the last section
 * reached stays on screen.
 */
using System;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    public class UIMultiTextSlider : MonoBehaviour
    {

        [HideInInspector]
        [SerializeField]
        Image _down;
        [SerializeField]
        [HideInInspector]
        Image _up;
        [SerializeField]
        Text _percentRect;
        [SerializeField]
        Text _percentValueRect;

        /// <summary>
        /// Example: current 150, sections [100, 100]. At i=0, down fill is 1 (150/100 clamped) and
        /// current becomes 50. At i=1, up is shown, down is full, up fill is 0.5, and the texts
        /// read "50/100" and "50%". Current becomes -50 and the loop breaks.
        /// </summary>
        public void SetValue(long current, long[] eachSectionMaxValue,SpriteId[] spriteIds = null)
        {
            for(int i = 0;i<eachSectionMaxValue.Length;i++){
                // _up is shown only from the second section on. Earlier passes get overwritten by
                // later ones.
                GameObjectHelper.SetActiveSilent(_up.gameObject, i >= 1);
                if(i>=1){
                    // When spriteIds is given, it needs an entry for every section reached: index
                    // i-1 styles the base bar and index i the overlay.
                    if(spriteIds!=null){
                        RSpriteLoader.SetSprite(_down, spriteIds[i-1]);
                        RSpriteLoader.SetSprite(_up, spriteIds[i]);
                    }
                    _down.fillAmount = 1;
                    _up.fillAmount = Math.Min(1, ((float)current).SafeDivideFloat(eachSectionMaxValue[i]));
                }else{
                    if(spriteIds!=null){
                        RSpriteLoader.SetSprite(_down, spriteIds[i]);
                    }
                    _down.fillAmount = Math.Min(1, ((float)current).SafeDivideFloat(eachSectionMaxValue[i]));
                }
                if (_percentValueRect != null)
                {
                    _percentValueRect.text = current + "/" + eachSectionMaxValue[i];
                }
                if (_percentRect != null)
                {
                    _percentRect.text = (current * 100f).SafeDivideFloat(eachSectionMaxValue[i]) + "%";
                }
                // Carrying the remainder forward is what lets a value overflow into the next
                // section. Exact fills such as 100 of 100 stop at that section.
                current -= eachSectionMaxValue[i];
                if (current <= 0) {
                    break;
                }
            }
        }
    }
}
