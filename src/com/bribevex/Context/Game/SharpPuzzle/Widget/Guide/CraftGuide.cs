/*
 * Shows the craft guide object on the main view only when the player's game record says this is
 * not their first game, and hides it when the guide is finished through the parameterless Done,
 * which always reports completion; the pointer-event overload never completes it.
 */
using UnityEngine.EventSystems;

namespace com.bribevex.Context.Game.SharpPuzzle.Widget.Guide
{
	using UnityEngine;
	using IFix.Core;
    using Common;
    using SDK;
    using Utils;

    /// <summary>
    /// 新手引导-滑动
    /// </summary>
    public class CraftGuide : IGuide
	{
	    private SharpPuzzleMainUIView _view;

		public CraftGuide(SharpPuzzleMainUIView view)
		{
			_view = view;
		}

	    public void Show()
	    {
            if (!UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.FirstGame)
            {
                _view.CraftGuide.SetActiveSilent(true);
            }
	    }

	    [IDTag(0)]
	    public bool Done()
	    {
            _view.CraftGuide.SetActiveSilent(false);
            return true;
        }

	    [IDTag(1)]
	    public bool Done(GuideHandleType handleType, PointerEventData eventData)
	    {
	        return false;
	    }
	}
}
