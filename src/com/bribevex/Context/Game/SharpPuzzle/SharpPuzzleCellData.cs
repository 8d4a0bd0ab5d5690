/*
 * Plain record of a block's leftmost cell position and its block type, set once by the
 * constructor.
 */
namespace com.bribevex.Context.Game.SharpPuzzle
{
    /// <summary>
    /// 方块数据：左端格子坐标、长度（方块类型）
    /// </summary>
    public class SharpPuzzleCellData
    {
        public int X;
        public int Y;
        public int BlockType;

        public SharpPuzzleCellData(int x, int y, int blockType, int colorType)
        {
            X = x;
            Y = y;
            BlockType = blockType;
        }
    }
}
