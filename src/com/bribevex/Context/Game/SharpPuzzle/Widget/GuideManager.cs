/*
 * Steps through tutorial stages keyed by GuideType. It starts from the saved GuideProgress,
 * registers RegularGuide and CraftGuide, then shows the current stage. Touch and Action ask the
 * current guide whether it is done; if so, they advance CurrentType and the saved progress
 * together. Once EndGuide is reached they set FirstGame to false and pin progress at EndGuide.
 * Only Action reports completion and saves through the view.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.Context.Game.SharpPuzzle.Utils;
using com.bribevex.Context.Game.SharpPuzzle.Widget.Guide;
using UnityEngine.EventSystems;

namespace com.bribevex.Context.Game.SharpPuzzle.Widget
{
    public class GuideManager
    {
        public static string RegularCellIndex = "4_8_2_1";
        
        public static string RegularTargetCellIndex = "2_8_2_1";

        private SharpPuzzleMainUIView _view;
        
        private Dictionary<GuideType, IGuide> _guides;

        private GuideType CurrentType;
        
        public GuideManager(SharpPuzzleMainUIView view)
        {
            _view = view;
            CurrentType = (GuideType)UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.GuideProgress;

            _guides = new Dictionary<GuideType, IGuide>();
            _guides.Add(GuideType.RegularGuide, new RegularGuide(_view));
            _guides.Add(GuideType.CraftGuide, new CraftGuide(_view));
            
            Begin();
        }
        
        public void Begin()
        {
            
            // A stage is shown only if it is below EndGuide and has a registered guide; a saved
            // stage with no entry shows nothing.
            if (CurrentType < GuideType.EndGuide && _guides.ContainsKey(CurrentType))
            {
                _guides[CurrentType].Show();
            }
        }

        public void Touch(GuideHandleType handleType, PointerEventData eventData)
        {
            if (CurrentType < GuideType.EndGuide && _guides.ContainsKey(CurrentType))
            {
                if (_guides[CurrentType].Done(handleType, eventData))
                {
                    // CurrentType and the saved progress move together so a reload resumes at the
                    // same stage. Neither Touch nor Action calls Begin for the next stage.
                    CurrentType += 1;
                    UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.GuideProgress++;

                    if (CurrentType >= GuideType.EndGuide)
                    {
                        UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.FirstGame = false;
                        
                        UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.GuideProgress = (int)GuideType.EndGuide;
                    }
                }
            }
        }
        
        public void Action()
        {
            if (CurrentType < GuideType.EndGuide && _guides.ContainsKey(CurrentType))
            {
                // This is the parameterless Done overload, used by Action where there is no
                // pointer event.
                if (_guides[CurrentType].Done())
                {
                    CurrentType += 1;
                    UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.GuideProgress++;

                    if (CurrentType >= GuideType.EndGuide)
                    {
                        UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.FirstGame = false;
                        
                        UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.GuideProgress = (int)GuideType.EndGuide;
                        // Unlike Touch, Action reports "1" to DataServer when the guide is
                        // finished and always saves through the view after a stage is done.
                        DataServer.ReportGuideDone("1");
                    }
                    
                    _view.SaveData();
                }
            }
        }
        
    }
}
