/*
 * Moves a UI effect view from a Transform seen by the UI 3D camera to one seen by the UI 2D
 * camera.
 */
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.Logic.UI
{
    public class UIDynamicEffectControllerMove3To2D : UIDynamicEffectControllerMoveBetweenTwo
    {
        public UIDynamicEffectControllerMove3To2D(UIDynamicEffectControllerData uiDynamicEffectControllerData,
            UIDynamicEffectName uiDynamicEffectName, TweenGroup view, UnityEngine.Events.UnityAction<IUIDynamicEffectController> destroyEvent = null)
            : base(uiDynamicEffectControllerData, uiDynamicEffectName, view, destroyEvent)
        {
            // The flags pick each end's camera in the inherited SetPlayParam: the start through
            // UI3DCamera, the end through UI2DCamera.
            From2D = false;
            To2D = true;
        }
    }
}
