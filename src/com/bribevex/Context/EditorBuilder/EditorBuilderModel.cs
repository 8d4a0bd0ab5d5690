/*
 * Singleton model for the editor build, holding a set of model singletons.
 */
using Wintellect.PowerCollections;

namespace com.bribevex.Context.EditorBuilder
{
    /// <summary>
    /// 编辑期间构建场景数据模型
    /// </summary>
    public class EditorBuilderModel : Common.Singleton<EditorBuilderModel>
    {
        public Set<IModelSingleton> AllModelSingletons = new Set<IModelSingleton>();
    }
}
