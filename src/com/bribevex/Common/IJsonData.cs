namespace com.bribevex.Common
{
    /// <summary>
    /// Json数据接口.
    /// </summary>
    public interface IJsonData : IData
    {
    }
}
