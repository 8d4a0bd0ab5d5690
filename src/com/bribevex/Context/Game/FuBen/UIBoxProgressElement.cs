/*
 * Displays a box image, a text line and an optional effect, all set by one call to Refresh.
 * Refresh links the box's click to the caller's callback, loads the box sprite, writes the text
 * and shows or hides the effect. When the effect is shown, AutoSet also runs on the effect's
 * SetOrderInLayerComponent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;


namespace com.bribevex.Context.Game.FuBen
{
    public class UIBoxProgressElement : AutoInjectUI
    {
        [AutoUIInject]
        public Image Box;
        [AutoUIInject(@"Box")]
        public EventTriggerListener Click;

        [AutoUIInject]
        public Text Count;

        [AutoUIInject(@"UIFX_ChouKa_BaoXiang_1")]
        public GameObject ZhaoMuJiFenEffect;

        public void Refresh(SpriteId boxSpriteId , bool isShowEffect , string showText , Action clickBox)
        {
            // The handler is assigned rather than added, so calling Refresh again replaces the
            // earlier click handler. clickBox is invoked without a null check, so callers must
            // pass one.
            Click.OnClickDelegate = (GameObject go , UnityEngine.EventSystems.PointerEventData data)=>
            {
                clickBox();
            };

            RSpriteLoader.SetSprite(Box, boxSpriteId);

            Count.text = showText;

            GameObjectHelper.SetActiveSilent(ZhaoMuJiFenEffect , isShowEffect);
            if (isShowEffect)
            {
                ZhaoMuJiFenEffect.GetComponent<SetOrderInLayerComponent>().AutoSet();
            }
        }
    }
}
