/*
 * Serializable parameterless UnityEvent subclass, usable as an Inspector-assigned event field.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

namespace com.bribevex.SDK
{
    [Serializable]
    public class TweenEvent : UnityEvent
    {
    }
}
