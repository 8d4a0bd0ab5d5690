using com.bribevex.Context.UI;

namespace com.bribevex.Context.EditorBuilder
{
    /// <summary>
    /// 编辑期间构建场景界面
    /// </summary>
    public class EditorBuilderUIView : UIView
    {
    }
}
