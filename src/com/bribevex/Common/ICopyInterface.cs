namespace com.bribevex.Common
{
    /// <summary>
    /// Both copies return object, so callers must cast back to the concrete type.
    /// </summary>
    public interface ICopyInterface
    {
        /// <summary> 浅拷贝. </summary>
        object ShallowCopy();

        /// <summary> 深拷贝. </summary>
        object DeepCopy();
    }
}
