using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 音频加载器
    /// </summary>
    public class RAudioClipLoader : RSimpleResourceLoader<RAudioClipLoader, AudioClip>
    {
    }
}
