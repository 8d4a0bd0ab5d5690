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
        TweenGroup View { get; set; }
        bool Active { get; }

        IUIDynamicEffectController Play(Action<GameObject> playStartAction, Action<GameObject> playEndAction = null,
            params object[] param);

        IUIDynamicEffectController Play(Action<GameObject> initAction, Action<GameObject> playStartAction,
            Action<GameObject> playEndAction, params object[] modeParams);

        void Destroy();
    }
}
