/*
 * Pointer phases passed to IGuide.Done, numbered 0 to 2.
 */
namespace com.bribevex.Context.Game.SharpPuzzle.Utils
{
    public enum GuideHandleType
    {
        TouchDown = 0,

        TouchUp = 1,

        Drag = 2,
    }
}
