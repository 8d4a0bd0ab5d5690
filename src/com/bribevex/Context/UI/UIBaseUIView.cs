/*
 * Abstract UIView base that gives each derived view an injected UISignalManager for raising UI
 * signals.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using IFix;
using IFix.Core;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.UI
{
/// <summary>
/// 每个View都要继承UIBaseUIView类型，不能继承View类型
/// </summary>
public abstract class UIBaseUIView : UIView
{
    [Inject]
    public UISignalManager SignalManager { get; set; }
}
}
