/*
 * Shows the collection book as a scroll list with one element per hall scene plus one extra. Both
 * the first show and Refresh call Init on the scroll view, which rebuilds its wrap content. Each
 * element is made from the element prefab. It is then refreshed with its data index, which the
 * element turns into a scene id.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.Context.Game.Eliminate
{
    public class EliminateTuJianUIView : EliminateBaseUIView
    {
        [AutoUIInject("Panel/Cancel")] public EventTriggerListener Cancel;

        [AutoUIInject("Panel/SmartScrollView")]
        public ScrollView SmartScrollView;


        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            SmartScrollView.Init();
        }

        /// <summary>
        /// Called through the mediator's refresh signal, so the list redraws while the panel is
        /// open.
        /// </summary>
        public void Refresh()
        {
            SmartScrollView.Init();
        }

        public class ScrollView : UIScrollElementView
        {
            public ScrollView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) :
                base(elementViewTransform, onClickDelegate)
            {
            }

            public void Init()
            {
                InitUIWrapContent();
            }

            public override int ElementCount()
            {
                // If scene ids run from 1 to Count, the extra element maps to id Count + 1. That
                // id has no table entry, so the element shows as not open.
                return TableTemplateHallScene.HallSceenDic.Count + 1;
            }

            public override string GetElementPrefabResourcePath()
            {
                return PathUtils.EliminateTuJianElementViewResourcePath;
            }

            public override void OnInitializeElement(GameObject go, int dataIndex)
            {
                // The element component on the given object is refreshed with its zero-based
                // dataIndex.
                go.TouchAutoInjectUI<EliminateTuJianElementView>().Refresh(dataIndex);
            }
        }
    }
}
