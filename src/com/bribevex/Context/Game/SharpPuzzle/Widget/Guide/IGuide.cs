/*
 * Contract for a guide that shows itself and reports completion, optionally from a pointer event.
 */
using UnityEngine.EventSystems;

namespace com.bribevex.Context.Game.SharpPuzzle.Widget.Guide
{
    public interface IGuide
    {
        void Show();

        bool Done();

        bool Done(Utils.GuideHandleType handleType, PointerEventData eventData);
    }
}
