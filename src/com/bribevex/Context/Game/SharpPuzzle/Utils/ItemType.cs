/*
 * Item kinds numbered 0 to 3; EndItem is last at 3.
 */
namespace com.bribevex.Context.Game.SharpPuzzle.Utils
{
    public enum ItemType
    {
        ThunderItem = 0, 

        CollectorItem = 1, 

        GrinderItem = 2,

        EndItem = 3,
    }
}
