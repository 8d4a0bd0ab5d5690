namespace com.bribevex.Common
{
    /// <summary>
    /// SimplifiedChinese is 0, so a zero-initialized field reads as the default language.
    /// </summary>
    public enum LanguageType
    {
        /// <summary> 默认. </summary>
        SimplifiedChinese = 0,

        /// <summary> 繁体. </summary>
        TraditionalChinese = 1,

        /// <summary> 英文. </summary>
        English = 2,
    }
}
