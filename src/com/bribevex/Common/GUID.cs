/*
 * Packs an ObjectType into the top 8 bits of a 64-bit id and a serial into the low 56.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// GUID：高8位为ObjectType，低56位为该类型的序号（从1开始）
    /// </summary>
    public static class GUID
    {
        public const ulong Invalid = ulong.MaxValue;

        public const int TypeShift = 56;

        public const ulong SerialMask = (1UL << TypeShift) - 1;

        public static bool IsValid(ulong guid)
        {
            // Type 2 with serial 0 is invalid; ulong.MaxValue is invalid even though its serial
            // bits are all set.
            return guid != Invalid && (guid & SerialMask) != 0;
        }
    }
}
