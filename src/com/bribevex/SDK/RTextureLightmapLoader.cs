using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 光照图加载器
    /// </summary>
    public class RTextureLightmapLoader : RSimpleResourceLoader<RTextureLightmapLoader, Texture2D>
    {
    }
}
