using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 可带链接和图片的文字（预设见PathUtils.LinkImageTextResourcePath）
    /// </summary>
    public class LinkImageText : Text
    {
    }
}
