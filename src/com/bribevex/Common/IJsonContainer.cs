namespace com.bribevex.Common
{
    /// <summary>
    /// Json容器接口.
    /// </summary>
    public interface IJsonContainer<T>
    {
    }
}
