/*
 * Two disappear effects: Lightning at 0, the default, and Ghost at 1.
 */
namespace com.bribevex.Context.Game.SharpPuzzle.Utils
{
    public enum DisappearEffectType
    {
        Lightning = 0, 

        Ghost = 1,
    }
}
