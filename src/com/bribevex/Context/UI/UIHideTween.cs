/*
 * Empty TweenBase subclass, so every hide-tween behavior is inherited.
 */
using IFix;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.bribevex.SDK;

namespace com.bribevex.Context.UI
{
	public class UIHideTween : TweenBase
	{
	}
}
