/*
 * Abstract mediator base that adds injected UIModel and UISignalManager properties to UIMediator.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using IFix.Core;

namespace com.bribevex.Context.UI
{
public abstract class UIBaseUIMediator : UIMediator
{
    [Inject]
    public UIModel Model { get; set; }

    [Inject]
    public UISignalManager SignalManager { get; set; }
}
}
