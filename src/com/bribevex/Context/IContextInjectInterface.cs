/*
 * Assembly-internal contract exposing a settable GameObject as the context view.
 */
using UnityEngine;

namespace com.bribevex.Context
{
    /// <summary>
    /// ContextView引用接口,相当于IInjectable注入,后面UIModel有继承用到该类.
    /// </summary>
    internal interface IContextInjectInterface
    {
        GameObject ContextView { get; set; }
    }
}
