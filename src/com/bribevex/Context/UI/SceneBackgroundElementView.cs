/*
 * Shows a two-part scene background: the given sprite goes to the left image and the next SpriteId
 * value goes to the right, and each is set only if TypeUtils.IsEnumDefined accepts it.
 */
using UnityEngine.UI;

using IFix;

using com.bribevex.Common;
using com.bribevex.SDK.UI;
using com.bribevex.SDK;

namespace com.bribevex.Context.UI
{
public class SceneBackgroundElementView:AutoInjectUI
{
    [AutoUIInject]
    public Image BackgroundLeft;
    [AutoUIInject]
    public Image BackgroundRight;

    public void SetBackground(SpriteId spriteId)
    {
        var s1 = spriteId;
        // Enum arithmetic: the right half is whatever SpriteId member has the value one above the
        // left half's.
        var s2 = spriteId + 1;
        if(TypeUtils.IsEnumDefined(s1))
        {
            RSpriteLoader.SetSprite(BackgroundLeft, s1);
        }

        if(TypeUtils.IsEnumDefined(s2))
        {
            RSpriteLoader.SetSprite(BackgroundRight, s2);
        }
    }
}
}
