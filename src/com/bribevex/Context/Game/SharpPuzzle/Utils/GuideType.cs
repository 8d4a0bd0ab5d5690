/*
 * Guide kinds numbered 0 to 2, with EndGuide last at 2.
 */
namespace com.bribevex.Context.Game.SharpPuzzle.Utils
{
    public enum GuideType
    {
        RegularGuide = 0,

        CraftGuide = 1,

        EndGuide = 2,
    }
}
