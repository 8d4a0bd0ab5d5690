/*
 * Spins a wheel of equal segments in whole-segment steps and reports which segment it lands on.
 * Init resets the rotation and stores the callback. StartTurn computes the final angle and runs a
 * coroutine that steps the wheel along AnimationCurve, then snaps to that angle and calls the
 * callback.
 */
using UnityEngine;
using System.Collections;
using System;
using com.bribevex.Common;
using System.Collections.Generic;

public class ZhuanPanControl : MonoBehaviour
{
    public bool Spinning;
    public AnimationCurve AnimationCurve;
    int _index;
    int _count;
    float _everyAngle;
    float _currentIndex;
    Action<int> _endAction;

    public void Init(Action<int> endAction = null)
    {
        _endAction = endAction;
        transform.eulerAngles = Vector3.zero;
        _currentIndex = 0;
    }

    public void StartTurn(int randomTime, int index, int count)
    {
        // Calls made during a spin are ignored.
        if (Spinning)
        {
            return;
        }
        _index = index;
        _count = count;
        _everyAngle = 360f / count;
        // Example: randomTime 3, index 2 and count 8 give 45 degrees per segment, so maxAngle is
        // -1080 - 90 = -1170.
        var maxAngle = -360 * randomTime - index * _everyAngle;
        StartCoroutine(SpinTheWheel(randomTime, maxAngle));
    }

    IEnumerator SpinTheWheel(float time, float maxAngle)
    {
        Spinning = true;
        float timer = 0;
        float speed = transform.eulerAngles.z;
        float currentAngle = speed;
        while (timer < time)
        {
            // The wheel moves only when the curve's target angle is a full segment away from the
            // shown angle, so it jumps one segment at a time.
            if (Math.Abs((maxAngle - speed) * AnimationCurve.Evaluate(timer / time) - currentAngle ) >= _everyAngle)
            {
                currentAngle = -_currentIndex * _everyAngle;
                transform.eulerAngles = new Vector3(0, 0, currentAngle);
                _currentIndex++;
                if (_currentIndex >= _count)
                {
                    _currentIndex = 0;
                }
            }


            //计算时间  
            timer += Time.deltaTime * 1.2f;
            //每帧叠加时间  
            yield return null;
        }

        // The next spin steps on from the segment it landed on.
        _currentIndex = _index;
        transform.eulerAngles = new Vector3(0, 0, maxAngle);
        Spinning = false;
        if (_endAction != null)
        {
            _endAction(_index);
        }
    }
}
