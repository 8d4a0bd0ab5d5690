/*
 * Values run from 0 in declaration order, so Default is 0, the value an unset field holds.
 */
namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// UI动效控制器类型（UIDynamicEffectControllerFactory按它创建控制器）
    /// </summary>
    public enum UIDynamicEffectControllerType
    {
        Default,
        Move2To2D,
        Move2To3D,
        Move3To2D,
        Move3To3D,
        MoveAndRotate3To3D,
        MoveLineRenderMove2To2,
    }
}
