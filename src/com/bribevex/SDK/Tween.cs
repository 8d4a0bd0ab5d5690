/*
 * Concrete serializable subclass of TweenBase, with no members of its own.
 */
using System;
using UnityEngine;
using DG.Tweening;
using com.bribevex.Common;

namespace com.bribevex.SDK
{
    [Serializable]
    public class Tween : TweenBase
    {
    }
}
