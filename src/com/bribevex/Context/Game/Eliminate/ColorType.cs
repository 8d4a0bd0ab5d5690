/*
 * Six block colors numbered 0 to 5; Cheng is the default value.
 */
namespace com.bribevex.Context.Game.Eliminate
{
    /// <summary>
	/// 色块颜色.
	/// </summary>
    public enum ColorType
    {
        Cheng = 0, 

        Fen = 1, 

        Hong = 2,

        Huang = 3,

        Lan = 4,

        Lv = 5,
    }
}
