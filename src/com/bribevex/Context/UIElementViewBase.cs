namespace com.bribevex.Context
{
    /// <summary>
    /// UI元素基类 使用该基类是为了能自动化tools打开编辑器工程
    /// </summary>
    public class UIElementViewBase : UIViewBase
    {
    }
}
