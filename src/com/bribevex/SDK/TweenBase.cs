/*
 * Drives DOTween animations for one GameObject from a serialized TweenData setting. The property
 * it animates depends on the acting type: local or anchored position, a line renderer endpoint,
 * scale, Euler rotation, material, Image or CanvasGroup colour or alpha, image fill, tiled width,
 * or an integer shown in a Text. PerformActing and PerformReverseActing check their guards and
 * scale the duration by TimeRate. They then call a Do* method, which applies the virtual
 * coefficient and offset hooks, and that calls an *Acting method, which finds the target component
 * and gives a tween factory to Do. Do applies delay, loops, ease, update mode, completion and id.
 * TweenData.IsActing is set by Do, cleared on completion or by KillActing, and blocks a second
 * start. Static helpers build one-off tweens with no component instance involved.
 */
namespace com.bribevex.SDK
{
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using com.bribevex.Common;

/// <summary>
/// Component that plays one configured tween on its own GameObject. Subclasses can override the
/// three protected hooks at the end to rescale or shift the From/To values before each play.
/// </summary>
[Serializable]
public class TweenBase : MonoBehaviour
{
    /// <summary>
    /// The acting type is serialized as its name, not as an enum value. On each read the property
    /// parses it back through StringUtils.ToEnum, passing Scale as the fallback argument.
    /// </summary>
    [SerializeField]
    private string _actingTypeString = ActingType.Scale.ToString();
    public ActingType ActingType
    {
        get { return StringUtils.ToEnum<ActingType>(_actingTypeString, ActingType.Scale); }
        set 
        {
            _actingTypeString = value.ToString();
        }
    }
    /// <summary>
    /// Play duration actually passed to the tween, recomputed on every play as TweenData.Time
    /// divided by TimeRate through SafeDivideFloat. For example, Time 2 and TimeRate 0.5 give 4
    /// seconds.
    /// </summary>
    public float TweenDataTime;
    /// <summary>
    /// Delay divided by TimeRate in the same way as TweenDataTime, recomputed on every play.
    /// </summary>
    public float TweenDataDelayTime;
    public TweenData TweenData = new TweenData();
    public TweenEvent OnStart = new TweenEvent();
    public TweenEvent OnStop = new TweenEvent();

    /// <summary>
    /// Copies only the acting type and a shallow copy of TweenData to the target. OnStart, OnStop
    /// and the two computed time fields are not copied.
    /// </summary>
    public void CopyTo(TweenBase tweenBase)
    {
        tweenBase._actingTypeString = _actingTypeString;
        tweenBase.TweenData = TweenData.ShallowCopy() as TweenData;
    }

    /// <summary>
    /// Works from the unscaled Time and DelayTime, not from the TimeRate-adjusted fields. For
    /// example, delay 0.5, time 1.5 and TweenCount 3 (not once) give 6. A negative TweenCount gives
    /// 0.
    /// </summary>
    public float TotalTime
    {
        get
        {
            float timeAndDelayTime = TweenData.DelayTime + TweenData.Time;
            if (TweenData.IsOnce)
            {
                return timeAndDelayTime;
            }
            else if(TweenData.TweenCount >= 0)
            {
                return timeAndDelayTime * TweenData.TweenCount;
            }
            return 0;
        }
    }

    /// <summary>
    /// Converts the configuration into the loop count DOTween's SetLoops expects. -1 there means
    /// repeat forever, so a looping tween never reaches OnComplete.
    /// </summary>
    private int LoopCount
    {
        get
        {
            if(TweenData.IsOnce)
            {
                return 1;
            }
            else if(TweenData.IsLoop)
            {
                return -1;
            }
            else
            {
                return TweenData.TweenCount;
            }
        }
    } 

    public static void InitDoTween()
    {
        // Initializes DOTween with recycling and safe mode on and verbose logging, and reserves
        // room for 2000 tweeners and 10 sequences. Each component's Start calls this again.
        DOTween.Init(true, true, LogBehaviour.Verbose).SetCapacity(2000, 10);
    }

    private void Start()
    {
        InitDoTween();
    }

    private void OnEnable() 
    {
        // Auto-play starts on every enable, not just the first. This only works because OnDisable
        // clears IsActing; otherwise the guard in PerformActing would block the restart.
        if (TweenData.IsAutoPlay)
        {
            PerformActing();
        }
    }

    private void OnDisable()
    {
        // Killing here resets IsActing, because a killed tween never reaches the OnComplete that
        // would clear it.
        if (TweenData.IsActing)
        {
            KillActing();
        }
    }

    public void PerformActing()
    {
        // Ignores the call while a tween from this component is running, so repeated calls never
        // stack tweens on the same property.
        if (TweenData.IsActing)
        {
            return;
        }

        // Init runs before the other guards because the Alpha path reads From/To, and Init
        // rewrites their RGB to the target's current colour first.
        Init();

        if (!TweenData.IsActive)
        {
            return;
        }

        // Checks activeSelf only, so an object that is active itself but has an inactive parent
        // still starts its tween.
        if (!gameObject.activeSelf)
        {
            return;
        }

        TweenDataTime = MathUtils.SafeDivideFloat(TweenData.Time, TweenData.TimeRate);
        TweenDataDelayTime = MathUtils.SafeDivideFloat(TweenData.DelayTime, TweenData.TimeRate);

        // Color and Alpha both end in ColorActing. An acting type with no case here starts nothing
        // and leaves IsActing false.
        switch (ActingType)
        {
            case ActingType.Position:
                DoPositionActing();
                break;
            case ActingType.RectPosition:
                DoRectPositionActing();
                break;
            case ActingType.LineRendererStartPosition:
                DoLineRendererPositionActing(true);
                break;
            case ActingType.LineRendererEndPosition:
                DoLineRendererPositionActing(false);
                break;
            case ActingType.Scale:
                DoScaleActing();
                break;
            case ActingType.Rotation:
                DoRotationActing();
                break;
            case ActingType.Color:
                DoColorActing();
                break;
            case ActingType.Alpha:
                DoAlphaActing();
                break;
            case ActingType.ImageFill:
                DoImageFillActing();
                break;
            case ActingType.ImageTiled:
                DoImageTiledActing();
                break;
            case ActingType.TextNumber:
                DoTextNumberActing();
                break;
        }
    }

    /// <summary>
    /// Mirrors PerformActing with From and To swapped. The *Acting methods skip OnStart when
    /// reversing, but OnStop is still raised on completion through Do.
    /// </summary>
    public void PerformReverseActing()
    {
        if (TweenData.IsActing)
        {
            return;
        }

        Init();

        if (!TweenData.IsActive)
        {
            return;
        }

        if (!gameObject.activeSelf)
        {
            return;
        }
        
        TweenDataTime = MathUtils.SafeDivideFloat(TweenData.Time, TweenData.TimeRate);
        TweenDataDelayTime = MathUtils.SafeDivideFloat(TweenData.DelayTime, TweenData.TimeRate);

        switch (ActingType)
        {
            case ActingType.Position:
                DoReversePositionActing();
                break;
            case ActingType.RectPosition:
                DoReverseRectPositionActing();
                break;
            case ActingType.LineRendererStartPosition:
                DoReverseLineRendererPositionActing(true);
                break;
            case ActingType.LineRendererEndPosition:
                 DoReverseLineRendererPositionActing(false);
                break;
            case ActingType.Scale:
                DoReverseScaleActing();
                break;
            case ActingType.Rotation:
                DoReverseRotationActing();
                break;
            case ActingType.Color:
                DoReverseColorActing();
                break;
            case ActingType.Alpha:
                DoReverseAlphaActing();
                break;
            case ActingType.ImageFill:
                DoReverseImageFillActing();
                break;
            case ActingType.ImageTiled:
                DoReverseImageTiledActing();
                break;
            case ActingType.TextNumber:
                DoReverseTextNumberActing();
                break;

        }
    }

    public void KillActing()
    {
        // Kills every tween whose id is this component (Do tags them with SetId(this)) without
        // jumping them to the end. So OnComplete does not run, OnStop is not raised, and the flag
        // must be cleared by hand. Static helper tweens carry no such id and are not affected.
        DOTween.Kill(this, false);
        TweenData.IsActing = false;
    }

    /// <summary>位移动画</summary>
    private void DoPositionActing()
    {
        // Each of x and y is multiplied by its own coefficient axis and then shifted by the
        // offset. z and w pass through unchanged. For example, From (10, 20) with coefficient (2,
        // 0.5) and offset (5, 0) becomes (25, 10).
        Vector3 positionOffset = GetPositionOffset();
        Vector4 from = TweenData.From;
        Vector2 coefficient = GetPositionCoefficient();
        from.x = from.x * coefficient.x + positionOffset.x;
        from.y = from.y * coefficient.y + positionOffset.y;

        Vector4 to = TweenData.To;
        Vector2 coefficient2 = GetPositionCoefficient();
        to.x = to.x * coefficient2.x + positionOffset.x;
        to.y = to.y * coefficient2.y + positionOffset.y;

        PositionActing(from, to, false);
    }

    private void DoReversePositionActing()
    {
        // The Vector3 offset converts implicitly to Vector2 here; only x and y are used either
        // way.
        Vector2 positionOffset = GetPositionOffset();
        Vector4 from = TweenData.From;
        Vector2 coefficient = GetPositionCoefficient();
        from.x = from.x * coefficient.x + positionOffset.x;
        from.y = from.y * coefficient.y + positionOffset.y;

        Vector4 to = TweenData.To;
        Vector2 coefficient2 = GetPositionCoefficient();
        to.x = to.x * coefficient2.x + positionOffset.x;
        to.y = to.y * coefficient2.y + positionOffset.y;

        // Both endpoints are mapped exactly as in forward play and only their order is swapped.
        PositionActing(to, from, true);
    }

    private void PositionActing(Vector4 from, Vector4 to, bool isReverse)
    {
        // OnStart is raised only for forward play, and before the tween is built.
        if(!isReverse && OnStart != null)
        {
            OnStart.Invoke();
        }
        // The Vector4 endpoints are interpolated as Vector4 and converted implicitly to Vector3
        // when assigned, so w is dropped.
        Do((fromParam, toParam, duration)=>{
            // Without IsDelayValue the start value is applied at once, before any delay. With it,
            // the position stays as it is until the tween begins updating.
            if(!TweenData.IsDelayValue)
            {
                transform.localPosition = fromParam;
            }
            return DOTween.To(()=> fromParam, 
            value => transform.localPosition = value, 
            toParam, duration);
        }, from, to);
    }

    public static TweenerCore<Vector3, Vector3, VectorOptions> DoWorldPositionActing(
        GameObject gameObject, 
        Vector3 from, 
        Vector3 to, 
        float time,
        Ease ease = Ease.Linear,
        float delayTime = 0,
        Action onStop = null,
        Action onTick = null)
    {
        if(null == gameObject)
        {
            LogManager.LogError("gameObject is invalid");
            return null;
        }
        // The start position is applied immediately, even when nothing will animate.
        gameObject.transform.position = from;

        // Equal endpoints produce no tween and a null return, so callers must null-check before
        // chaining.
        if(from == to)
        {
            return null;
        }
        //线性动作
        return DOTween.To(()=> from, x => { gameObject.transform.position = x; if(onTick != null) onTick();}, to, time)
                .SetDelay(delayTime)
                .SetLoops(1)
                .SetEase(ease)//动画效果，恒速/减速
                .OnComplete(()=> { 
                    if(onStop != null) 
                    { 
                        onStop(); 
                    }
                });
    }

    /// <summary>
    /// Same as DoWorldPositionActing, but drives localPosition, which is relative to the parent.
    /// </summary>
    public static TweenerCore<Vector3, Vector3, VectorOptions> DoPositionActing(
        GameObject gameObject, 
        Vector3 from, 
        Vector3 to, 
        float time,
        Ease ease = Ease.Linear,
        float delayTime = 0,
        Action onStop = null,
        Action onTick = null)
    {
        if(null == gameObject)
        {
            LogManager.LogError("gameObject is invalid");
            return null;
        }

        gameObject.transform.localPosition = from;

        if(from == to)
        {
            return null;
        }

        //线性动作
        return DOTween.To(()=> from, x => { gameObject.transform.localPosition = x; if(onTick != null) onTick();}, to, time)
                .SetDelay(delayTime)
                .SetLoops(1)
                .SetEase(ease)//动画效果，恒速/减速
                .OnComplete(()=> { 
                    if(onStop != null) 
                    { 
                        onStop(); 
                    }
                });
    }

    public static TweenerCore<float, float, FloatOptions> DoValueActing(
        Action<float> action, 
        float from, 
        float to, 
        float time,
        Ease ease = Ease.Linear,
        float delayTime = 0,
        Action onStop = null)
    {
        // The start value is pushed to the action before the tween exists. SetUpdate(true) makes
        // this tween ignore Time.timeScale, unlike the position helpers.
        action(from);
        return DOTween.To(()=> from, action.Invoke, to, time)
            .SetDelay(delayTime)
            .SetLoops(1)
            .SetEase(ease)//动画效果，恒速/减速
            .SetUpdate(true)
            .OnComplete(()=> { 
                if(onStop != null) 
                { 
                    onStop(); 
                }
            });
    }

    public static TweenerCore<Vector4, Vector4, VectorOptions> DoColor(Image image,
        Vector4 from, 
        Vector4 to, 
        float time)
    {
        // Carries no delay, loop or ease settings, so DOTween's defaults apply, and nothing is
        // written to the image until the first update.
        return DOTween.To(()=> from, 
        value => image.color = new Color(value.x, 
        value.y, value.z, value.w), to, time);
    }

    /// <summary>
    /// Ignores the interpolated value DOTween supplies and integrates its own motion each frame. It
    /// starts at speed 2/time and slows at a constant rate so the speed reaches zero at the end.
    /// The covered fraction of the path then approaches 1.
    /// </summary>
    public static TweenerCore<Vector3, Vector3, VectorOptions> DoPositionActingWithConstantDeceleration(GameObject gameObject, 
        Vector3 from, 
        Vector3 to, 
        float time, 
        float delayTime = 0, 
        Action onStop = null)
    {
        if(null == gameObject)
        {
            LogManager.LogError("gameObject is invalid");
            return null;
        }

        gameObject.transform.localPosition = from;

        if(from == to)
        {
            return null;
        }

        // With time 2, speed starts at 1 per second and the acceleration is -0.5. Over 2 seconds
        // the distance is 1·2 − ½·0.5·4 = 1, the whole path. Because the steps are per frame, the
        // final fraction is only approximately 1.
        float speed = MathUtils.SafeDivideFloat(2.0f, time);
        float acceleratedSpeed = -MathUtils.SafeDivideFloat(speed, time);
        float distance = 0.0f;

        //线性动作
        return DOTween.To(()=> from, x => 
                    {
                        // Speed is updated before distance on each frame, and the result depends
                        // on Time.deltaTime, so frame timing affects the exact end point.
                        speed += acceleratedSpeed * Time.deltaTime;
                        distance += speed * Time.deltaTime;
                        gameObject.transform.localPosition = from + (to - from) * distance;
                    }, to, time)
                .SetDelay(delayTime)
                .SetLoops(1)
                .SetEase(Ease.Linear)//动画效果，恒速/减速
                .OnComplete(()=> { 
                    if(onStop != null) 
                    { 
                        onStop(); 
                    }
                });
    }

    /// <summary>
    /// Builds a z-axis wobble from absolute Euler targets. For example, animEuler 20 and time 0.1
    /// step through −20, 10, −20, 10, −20, 10 and back to 0, taking 0.7 seconds, then pause for
    /// intervalTime. The default times of −1 repeats forever, with every other loop played
    /// backwards (Yoyo).
    /// </summary>
    public static Sequence DoRotate(Transform transform, 
        float animEuler,
        float time,
        float delayTime = 0,
        float intervalTime = 1.0f,
        int times = -1)
    {
        if(null == transform)
        {
            LogManager.LogError("transform is invalid");
            return null;
        }
        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DORotate(new Vector3(0, 0, -animEuler), time))
                .Append(transform.DORotate(new Vector3(0, 0, animEuler / 2), time))
                .Append(transform.DORotate(new Vector3(0, 0, -animEuler), time))
                .Append(transform.DORotate(new Vector3(0, 0, animEuler / 2), time))
                .Append(transform.DORotate(new Vector3(0, 0, -animEuler), time))
                .Append(transform.DORotate(new Vector3(0, 0, animEuler / 2), time))
                .Append(transform.DORotate(new Vector3(0, 0, 0), time))
                .AppendInterval(intervalTime)
                .SetLoops(times, LoopType.Yoyo)
                .SetDelay(delayTime)
                .OnStepComplete(()=>{ })
                .Play()
                .SetAutoKill(true);
        return sequence;
    }

    /// <summary>
    /// Uses the same coefficient-and-offset mapping as DoPositionActing, but for the anchored
    /// position of a RectTransform.
    /// </summary>
    private void DoRectPositionActing()
    {
        Vector3 positionOffset = GetPositionOffset();
        Vector4 from = TweenData.From;
        Vector2 coefficient = GetPositionCoefficient();
        from.x = from.x * coefficient.x + positionOffset.x;
        from.y = from.y * coefficient.y + positionOffset.y;

        Vector4 to = TweenData.To;
        Vector2 coefficient2 = GetPositionCoefficient();
        to.x = to.x * coefficient2.x + positionOffset.x;
        to.y = to.y * coefficient2.y + positionOffset.y;

        RectPositionActing(from, to, false);
    }

    private void DoReverseRectPositionActing()
    {
        Vector3 positionOffset = GetPositionOffset();
        Vector4 from = TweenData.From;
        Vector2 coefficient = GetPositionCoefficient();
        from.x = from.x * coefficient.x + positionOffset.x;
        from.y = from.y * coefficient.y + positionOffset.y;

        Vector4 to = TweenData.To;
        Vector2 coefficient2 = GetPositionCoefficient();
        to.x = to.x * coefficient2.x + positionOffset.x;
        to.y = to.y * coefficient2.y + positionOffset.y;

        RectPositionActing(to, from, true);
    }

    private void RectPositionActing(Vector4 from, Vector4 to, bool isReverse)
    {
        if (!isReverse && OnStart != null)
        {
            OnStart.Invoke();
        }
        // Without a RectTransform it logs an error and returns after OnStart has already been
        // raised. IsActing stays false and OnStop never follows.
        RectTransform rectTransform = transform.GetComponent<RectTransform>();
        if(null == rectTransform)
        {
            LogManager.LogError("Can't do alpha render because there is no RectTransform");
            return;
        }
        Do((fromParam, toParam, duration) =>
        {
            if(!TweenData.IsDelayValue)
            {
                 // anchoredPosition3D is measured from the anchors, so the same values land in
                 // different places under different anchor setups.
                 rectTransform.anchoredPosition3D = fromParam;
            }
            return DOTween.To(()=> fromParam, value => rectTransform.anchoredPosition3D = value, toParam, duration);
        }, from, to);
    }

    /// <summary>
    /// isStart picks line point 0 when true and point 1 when false. From and To are mapped as in
    /// DoPositionActing.
    /// </summary>
    private void DoLineRendererPositionActing(bool isStart)
    {
        Vector3 positionOffset = GetPositionOffset();
        Vector4 from = TweenData.From;
        Vector2 coefficient = GetPositionCoefficient();
        from.x = from.x * coefficient.x + positionOffset.x;
        from.y = from.y * coefficient.y + positionOffset.y;

        Vector4 to = TweenData.To;
        Vector2 coefficient2 = GetPositionCoefficient();
        to.x = to.x * coefficient2.x + positionOffset.x;
        to.y = to.y * coefficient2.y + positionOffset.y;

        LineRendererPositionActing(from, to, false, isStart);
    }

    private void DoReverseLineRendererPositionActing(bool isStart)
    {
        Vector2 positionOffset = GetPositionOffset();
        Vector4 from = TweenData.From;
        Vector2 coefficient = GetPositionCoefficient();
        from.x = from.x * coefficient.x + positionOffset.x;
        from.y = from.y * coefficient.y + positionOffset.y;

        Vector4 to = TweenData.To;
        Vector2 coefficient2 = GetPositionCoefficient();
        to.x = to.x * coefficient2.x + positionOffset.x;
        to.y = to.y * coefficient2.y + positionOffset.y;

        LineRendererPositionActing(to, from, true, isStart);
    }

    private void LineRendererPositionActing(Vector4 from, Vector4 to, bool isReverse, bool isStart)
    {
        if (!isReverse && OnStart != null)
        {
            OnStart.Invoke();
        }
        LineRenderer lineRenderer = transform.GetComponent<LineRenderer>();
        if(null == lineRenderer)
        {
            LogManager.LogError("Can't do alpha render because there is no RectTransform");
            return;
        }
        // The line is switched to local space before animating, and it stays in local space after
        // the tween ends.
        lineRenderer.useWorldSpace = false;
        Do((fromParam, toParam, duration) =>
        {
            if(!TweenData.IsDelayValue)
            {
                 lineRenderer.SetPosition(isStart ? 0 : 1,fromParam);
            }
            return DOTween.To(()=> fromParam, value => lineRenderer.SetPosition(isStart ? 0 : 1, value), toParam, duration);
        }, from, to);
    }

    private void DoScaleActing()
    {
        // Scale uses a single scalar coefficient that multiplies all four components. localScale
        // then takes x, y and z.
        Vector4 from = TweenData.From * GetScaleCoefficient();
        Vector4 to = TweenData.To * GetScaleCoefficient();
        ScaleActing(from, to, false);
    }

    private void DoReverseScaleActing()
    {
        Vector4 from = TweenData.From * GetScaleCoefficient();
        Vector4 to = TweenData.To * GetScaleCoefficient();
        ScaleActing(to, from, true);
    }

    private void ScaleActing(Vector4 from, Vector4 to, bool isReverse)
    {
        if (!isReverse && OnStart != null)
        {
            OnStart.Invoke();
        }
        Do((fromParam, toParam, duration) =>
        {
            if(!TweenData.IsDelayValue)
            {
                transform.localScale = fromParam;
            }
            return DOTween.To(()=> fromParam, value => transform.localScale = value, toParam, duration);
        }, from, to);
    }

    /// <summary>
    /// Rotation uses neither coefficient nor offset.
    /// </summary>
    private void DoRotationActing()
    {
        Vector4 from = TweenData.From;
        Vector4 to = TweenData.To;
        RotationActing(from, to, false);
    }

    private void DoReverseRotationActing()
    {
        Vector4 from = TweenData.From;
        Vector4 to = TweenData.To;
        RotationActing(to, from, true);
    }

    private void RotationActing(Vector4 from, Vector4 to, bool isReverse)
    {
        if (!isReverse && OnStart != null)
        {
            OnStart.Invoke();
        }
        Do((fromParam, toParam, duration) =>
        {
            if(!TweenData.IsDelayValue)
            {
                transform.localEulerAngles = fromParam;
            }
            // Euler angles are interpolated per component as plain numbers. So 350 to 10 turns
            // back through 180, not 20 degrees forward.
            return DOTween.To(()=> fromParam, value => transform.localEulerAngles = value, toParam, duration);
        }, from, to);
    }

    /// <summary>角度旋转动画</summary>
    public static TweenerCore<Vector3, Vector3, VectorOptions> DoRotationActing(
        GameObject gameObject, Vector3 from, Vector3 to,
        float time, float delayTime = 0, TweenEvent onStop = null)
    {
        // Static counterpart of RotationActing. It sets the start angles at once, returns null for
        // equal endpoints, and invokes the TweenEvent on completion.
        if (null == gameObject)
        {
            LogManager.LogError("gameObject is invalid");
            return null;
        }

        gameObject.transform.localEulerAngles = from;

        if (from == to)
        {
            return null;
        }

        //线性动作
        return DOTween.To(() => from, x => gameObject.transform.localEulerAngles = x, to, time)
            .SetDelay(delayTime)
            .SetLoops(1)
            .SetEase(Ease.Linear)//动画效果，恒速/减速
            .OnComplete(() => { if (onStop != null) { onStop.Invoke(); } });
    }

    private void DoColorActing()
    {
        // From and To are read as RGBA in x, y, z and w.
        Vector4 from = TweenData.From;
        Vector4 to = TweenData.To;
        ColorActing(from, to, false);
    }

    private void DoReverseColorActing()
    {
        Vector4 from = TweenData.From;
        Vector4 to = TweenData.To;
        ColorActing(to, from, true);
    }

    private void ColorActing(Vector4 from, Vector4 to, bool isReverse)
    {
        if (!isReverse && OnStart != null)
        {
            OnStart.Invoke();
        }
        // Target priority: a MeshRenderer, then a SkinnedMeshRenderer with a material, then an
        // Image, then a CanvasGroup. Accessing Renderer.material gives this renderer its own
        // material instance.
        Renderer modelRenderer = transform.GetComponent<MeshRenderer>();
        if (null == modelRenderer)
        {
            modelRenderer = transform.GetComponent<SkinnedMeshRenderer>();
        }
        if (modelRenderer && modelRenderer.material)
        {
            Do((fromParam, toParam, duration) =>
            {
                if(!TweenData.IsDelayValue)
                {
                    // ActingType is re-read on each update. Color writes the full main colour,
                    // while Alpha writes only w into the main colour's alpha.
                    if (ActingType == ActingType.Color) MaterialHelper.SetMainColor(modelRenderer.material, fromParam);
                    else MaterialHelper.SetMainColorAlpha(modelRenderer.material, fromParam.w);
                }
                return DOTween.To(()=> fromParam, value =>
                {
                    if (ActingType == ActingType.Color) MaterialHelper.SetMainColor(modelRenderer.material, value);
                    else MaterialHelper.SetMainColorAlpha(modelRenderer.material, value.w);
                }, toParam, duration);
            }, from, to);
        }
        else
        {
            Image image = GetComponent<Image>();
            if(image)
            {
                Do((fromParam, toParam, duration) =>
                {
                    if(!TweenData.IsDelayValue)
                    {
                        image.color = fromParam;
                    }
                    return DOTween.To(()=> fromParam, value => image.color = new Color(value.x, value.y, value.z, value.w), toParam, duration);
                }, from, to);
            }
            else
            {
                // The CanvasGroup path uses only the w component as its alpha.
                CanvasGroup canvasGroup = GameObjectHelper.TouchComponent<CanvasGroup>(gameObject);
                if (canvasGroup)
                {
                    Do((fromParam, toParam, duration) =>
                    {
                        if(!TweenData.IsDelayValue)
                        {
                            canvasGroup.alpha = fromParam.w;
                        }
                        return DOTween.To(()=> fromParam, value => canvasGroup.alpha = value.w, toParam, duration);}
                    , from, to);
                }

            }
        }
    }

    private void DoAlphaActing()
    {
        // Same as colour, but Init has already copied the target's current RGB into From and To.
        // So only w differs, and the effect is a fade.
        Vector4 from = TweenData.From;
        Vector4 to = TweenData.To;
        ColorActing(from, to, false);
    }

    private void DoReverseAlphaActing()
    {
        Vector4 from = TweenData.From;
        Vector4 to = TweenData.To;
        ColorActing(to, from, true);
    }

    /// <summary>
    /// Fades a CanvasGroup from 1 to 0 when isOut is true, otherwise from 0 to 1. Alpha is not set
    /// before the first update, and nothing is returned, so the caller gets no handle to the tween.
    /// </summary>
    public static void GUIAlpha(bool isOut, RectTransform rectTransform, float time, float delayTime = 0, TweenEvent onStop = null)
    {
        if (null == rectTransform)
        {
            LogManager.LogError("rect transform is invalid");
            return;
        }

        CanvasGroup canvasGroup = GameObjectHelper.TouchComponent<CanvasGroup>(rectTransform.gameObject);
        if (null == canvasGroup)
        {
            LogManager.LogError("can't get canvas group of ", rectTransform.name);
            return;
        }

        float from = isOut ? 1 : 0;
        float to = isOut ? 0 : 1;

        DOTween.To(() => from, value => canvasGroup.alpha = value, to, time)
            .SetDelay(delayTime)
            .SetLoops(1)
            .SetEase(Ease.Linear)//动画效果，恒速/减速
            .OnComplete(() => { if (onStop != null) { onStop.Invoke(); } });
    }

    /// <summary>
    /// Only the x component, multiplied by the scale coefficient, drives fillAmount. For example,
    /// From.x 0 and To.x 1 fill the image from empty to full.
    /// </summary>
    private void DoImageFillActing()
    {
        Vector4 from = TweenData.From * GetScaleCoefficient();
        Vector4 to = TweenData.To * GetScaleCoefficient();
        ImageFillActing(from, to, false);
    }

    private void DoReverseImageFillActing()
    {
        Vector4 from = TweenData.From * GetScaleCoefficient();
        Vector4 to = TweenData.To * GetScaleCoefficient();
        ImageFillActing(to, from, true);
    }

    private void ImageFillActing(Vector4 from, Vector4 to, bool isReverse)
    {
        if (!isReverse && OnStart != null)
        {
            OnStart.Invoke();
        }
        Image image = GetComponent<Image>();
        if (null == image)
        {
            LogManager.LogError("Can't do alpha render because there is no Image");
            return;
        }
        Do((fromParam, toParam, duration) =>
        {
            if(!TweenData.IsDelayValue)
            {
                image.fillAmount = fromParam.x;
            }
            return DOTween.To(()=> fromParam, value => image.fillAmount = value.x, toParam, duration);
        }, from, to);
    }

    private void DoImageTiledActing()
    {
        Vector4 from = TweenData.From * GetScaleCoefficient();
        Vector4 to = TweenData.To * GetScaleCoefficient();
        ImageTiledActing(from, to, false);
    }

    private void DoReverseImageTiledActing()
    {
        Vector4 from = TweenData.From * GetScaleCoefficient();
        Vector4 to = TweenData.To * GetScaleCoefficient();
        ImageTiledActing(to, from, true);
    }

    /// <summary>
    /// Only x is used, as a multiple of the sprite's pixel width; the height stays at the sprite's
    /// height.
    /// </summary>
    private void ImageTiledActing(Vector4 from, Vector4 to, bool isReverse)
    {
        if (!isReverse && OnStart != null)
        {
            OnStart.Invoke();
        }
        Image image = GetComponent<Image>();
        if (null == image)
        {
            LogManager.LogError("Can't do alpha render because there is no Image");
            return;
        }
        Sprite sprite = image.sprite;
        if(sprite == null)
        {
            LogManager.LogError("sprite == null");
            return;
        }
        Do((fromParam, toParam, duration) =>
        {
            if(!TweenData.IsDelayValue)
            {
                // For example, a 64×32 sprite with x going from 1 to 3 changes sizeDelta from
                // 64×32 to 192×32.
                image.rectTransform.sizeDelta = new Vector2(sprite.rect.width * fromParam.x, sprite.rect.height);
            }
            return DOTween.To(()=> fromParam, value => image.rectTransform.sizeDelta = new Vector2(sprite.rect.width * value.x, sprite.rect.height), toParam, duration);
        }, from, to);
    }

     private void DoTextNumberActing()
    {
        Vector4 from = TweenData.From * GetScaleCoefficient();
        Vector4 to = TweenData.To * GetScaleCoefficient();
        TextNumberActing(from, to, false);
    }

    private void DoReverseTextNumberActing()
    {
         Vector4 from = TweenData.From * GetScaleCoefficient();
        Vector4 to = TweenData.To * GetScaleCoefficient();
        TextNumberActing(to, from, true);
    }

    /// <summary>
    /// The x component is truncated toward zero and written with the invariant culture, so no group
    /// separators appear. For example, 99.9 shows "99" and −2.5 shows "−2".
    /// </summary>
    private void TextNumberActing(Vector4 from, Vector4 to, bool isReverse)
    {
        if (!isReverse && OnStart != null)
        {
            OnStart.Invoke();
        }
        Text text = GetComponent<Text>();
        if (null == text)
        {
            LogManager.LogError("Can't do text number because there is no text");
            return;
        }
        Do((fromParam, toParam, duration) =>
        {
            if(!TweenData.IsDelayValue)
            {
                text.text = ((int)fromParam.x).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            return DOTween.To(()=> fromParam, value => text.text = ((int)value.x).ToString(System.Globalization.CultureInfo.InvariantCulture), toParam, duration);
        }, from, to);
    }

    /// <summary>
    /// Only Alpha needs preparing. The current colour starts as white, becomes the Image colour if
    /// there is an Image, and a renderer's main colour overrides both. Its RGB is then written into
    /// From and To with their w kept.
    /// </summary>
    private void Init()
    {
        switch (ActingType)
        {
            case ActingType.Alpha:
            {
                Color currentColor = Color.white;
                Image image = GetComponent<Image>();
                if (image)
                {
                    currentColor = image.color;
                }
                Renderer modelRenderer = transform.GetComponent<MeshRenderer>();
                if (null == modelRenderer)
                {
                    modelRenderer = transform.GetComponent<SkinnedMeshRenderer>();
                }
                if (modelRenderer && modelRenderer.material)
                {
                    currentColor = MaterialHelper.GetMainColor(modelRenderer.material);
                }
                TweenData.From.Set(currentColor.r, currentColor.g, currentColor.b, TweenData.From.w);
                TweenData.To.Set(currentColor.r, currentColor.g, currentColor.b, TweenData.To.w);
                break;
            }
        }
    }

    private void Do(Func<Vector4, Vector4, float, Tweener> doFunc, Vector4 from, Vector4 to)
    {
        // The flag is set before the factory runs, so nested calls made while the tween is being
        // built still see this component as busy.
        TweenData.IsActing = true;
        // Duration is the TimeRate-scaled TweenDataTime, while the delay is taken from
        // TweenData.DelayTime as configured.
        doFunc(from, to, TweenDataTime)
        .SetDelay(TweenData.DelayTime)
        .SetLoops(LoopCount, TweenData.LoopType)
        .SetEase(TweenData.DoTweenType)
        .SetUpdate(TweenData.IsShieldTimeScale)
        .OnComplete(() =>
        {
            TweenData.IsActing = false;
            if (OnStop != null)
            {
                OnStop.Invoke();
            }
        }).SetId(this);
    }

    /// <summary>
    /// Hook that multiplies From/To for scale, fill, tiled and text-number tweens; the base value
    /// of 1 leaves them unchanged.
    /// </summary>
    protected virtual float GetScaleCoefficient()
    {
        return 1;
    }

    /// <summary>
    /// Hook giving per-axis x/y multipliers for the three position-based tweens; the base value is
    /// (1, 1).
    /// </summary>
    protected virtual Vector2 GetPositionCoefficient()
    {
        return Vector2.one;
    }

    /// <summary>
    /// Hook giving an x/y shift added after the coefficient in the position-based tweens; the base
    /// value is zero.
    /// </summary>
    protected virtual Vector3 GetPositionOffset()
    {
        return Vector3.zero;
    }
}
}
