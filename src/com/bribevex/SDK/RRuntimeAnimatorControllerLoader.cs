using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 动画控制器加载器
    /// </summary>
    public class RRuntimeAnimatorControllerLoader : RSimpleResourceLoader<RRuntimeAnimatorControllerLoader, RuntimeAnimatorController>
    {
    }
}
