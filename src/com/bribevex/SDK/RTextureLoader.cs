using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 贴图加载器
    /// </summary>
    public class RTextureLoader : RSimpleResourceLoader<RTextureLoader, Texture>
    {
    }
}
