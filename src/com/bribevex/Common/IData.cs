namespace com.bribevex.Common
{
    /// <summary>
    /// 数据抽象接口.
    /// </summary>
    public interface IData
    {
        /// <summary>
        /// Per its name, a hook for after data import, for work that needs the imported fields.
        /// </summary>
        void PostImportData();
    }
}
