using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// RenderTexture加载器
    /// </summary>
    public class RRenderTextureLoader : RSimpleResourceLoader<RRenderTextureLoader, RenderTexture>
    {
    }
}
