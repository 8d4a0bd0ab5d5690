using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 动画片段加载器
    /// </summary>
    public class RAnimationClipLoader : RSimpleResourceLoader<RAnimationClipLoader, AnimationClip>
    {
    }
}
