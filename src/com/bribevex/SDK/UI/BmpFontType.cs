/*
 * Values are numbered from 0 in declaration order, so inserting a font shifts the value of every
 * later one.
 */
namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 位图数字字体，每种占50个字符（见BmpFontConfig，从200起）
    /// </summary>
    public enum BmpFontType
    {
        DiaoXueNumber,
        JianNuNumber,
        JiaNuNumber,
        JiaXueNumber,
        NewJinNumber,
        NewPaiMingNumber,
        NewVIPNumber,
        NewYinNumber,
        TeShuDiaoXueNumber,
    }
}
