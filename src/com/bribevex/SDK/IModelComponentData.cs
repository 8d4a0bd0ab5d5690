namespace com.bribevex.SDK
{
    /// <summary>
    /// 模型组件数据接口（挂在模型预设上的数据组件）
    /// </summary>
    public interface IModelComponentData
    {
    }
}
