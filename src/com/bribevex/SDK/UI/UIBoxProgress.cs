/*
 * Models a star-requirement box bar: BoxOpenData decides whether one box can open, BoxProgressData
 * derives the bar's total from the box requirements, and Init shows Current over Total on the
 * slider.
 */
using System;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    public class UIBoxProgress : AutoInjectUI
    {
        #region boxdata
        public class BoxOpenData
        {
            public int Requirement;
            public bool IsOpened;
            public bool IsOnlyShow;
            public string ShowText;

            public bool CanOpen(int currentStarCount)
            {
                // A box opens once, and only when the star count reaches its requirement: with
                // Requirement 10, 10 stars can open it and 9 cannot.
                return !IsOpened && currentStarCount >= Requirement;
            }
        }

        public class BoxProgressData
        {
            public int Total;
            public int Current;
            public BoxOpenData[] BoxesOpenData;

            public int MaxRequirement;

            public BoxProgressData(BoxOpenData[] boxsOpen, int current, int total = 0)
            {
                // With a null array the constructor stops here, leaving Current, Total and
                // MaxRequirement at 0.
                if (boxsOpen == null) return;
                // Array.Clone is shallow: the array is new, but its BoxOpenData objects are the
                // caller's.
                BoxesOpenData = boxsOpen.Clone() as BoxOpenData[];
                MaxRequirement = 0;
                foreach (var item in boxsOpen)
                {
                    MaxRequirement = Math.Max(item.Requirement, MaxRequirement);
                }
                Current = current;
                // Total never falls below the largest requirement: requirements 5, 10 and 20 with
                // total 15 give Total 20.
                Total = Math.Max(total, MaxRequirement);
            }

            public BoxProgressData(int current, int total = 0)
            {
                Current = current;
                // MaxRequirement is still 0 here, so Total is just total raised to at least 0.
                Total = Math.Max(total, MaxRequirement);
            }
        }

        #endregion

        [HideInInspector][SerializeField] StringSerializable2DArray _boxSpriteIds;

        [AutoUIInject(true)]
        public Slider Progress;

        [AutoUIInject]
        public UIContent BoxPanel;

        BoxProgressData _boxProgressData;

        #region Init

        public void Init(BoxProgressData boxProgressData)
        {
            // The slider takes Current divided by Total, e.g. 6 of 20 gives 0.3.
            Progress.value = ((float)boxProgressData.Current).SafeDivideFloat(boxProgressData.Total);

        }

        #endregion

        #region Utils

        private SpriteId GetBoxSpriteId(BoxProgressData boxProgressData, int elementIndex)
        {
            return TypeUtils.GetEnumInvalid<SpriteId>();
        }

        #endregion
    }
}
