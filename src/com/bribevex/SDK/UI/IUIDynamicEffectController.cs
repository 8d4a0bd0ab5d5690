/*
 * Contract for a UI effect: it exposes its config data, name, TweenGroup view and active state.
 * Play returns a controller, so calls can be chained, and Destroy ends the effect.
 */
using System;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// UI动效控制器（UIDynamicEffectManager.Open返回）
    /// </summary>
    public interface IUIDynamicEffectController
    {
        UIDynamicEffectControllerData ControllerData { get; }
        UIDynamicEffectName Name { get; }
        TweenGroup View { get; }
        bool Active { get; }

        IUIDynamicEffectController Play(Action<GameObject> playStartAction, Action<GameObject> playEndAction = null,
            params object[] param);

        void Destroy();
    }
}
