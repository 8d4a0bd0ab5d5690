/*
 * Shows one food slot, using the B sprite when isDone is true and the A sprite otherwise.
 */
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Eliminate
{
    public class GrowUpFoodElementView : UIElementView
    {
        [AutoUIInject("Food")] 
        public Image Food;
        
        public GrowUpFoodElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }

        public void Refresh(bool isDone)
        {
            RSpriteLoader.SetSprite(Food, isDone ? Common.SpriteId.Panel_Eliminate_DiaoLuoChongWu_Shu_B : Common.SpriteId.Panel_Eliminate_DiaoLuoChongWu_Shu_A);
        }
    }
}
