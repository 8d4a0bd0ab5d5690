/*
 * Moves a transform along a quadratic Bézier curve that starts at p0, bends toward the control
 * point p1 and ends at p2 over a fixed time. Play stores the points and callback and restarts the
 * timer. Tick, called every frame, evaluates the curve at the elapsed fraction, turns the
 * transform toward the new point and then moves it there. On arrival it snaps to p2, stops, and
 * invokes the callback once.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
    public class SPGBulletFlyInfo
    {
        /// <summary>
        /// True from Play until the end point is reached; Tick does nothing while it is false.
        /// </summary>
        private bool _isNeedInvoke;
        private float _totalTimeInSeconds;
        private float _processedTimeInSeconds;
        private Vector3 _p0;
        private Vector3 _p1;
        private Vector3 _p2;
        private float _totalTimeInSecondsRatio;
        private System.Action _callBack;

        public void Play(Vector3 p0, Vector3 p1, Vector3 p2, float time, System.Action call = null)
        {
            _p0 = p0;
            _p1 = p1;
            _p2 = p2;

            _callBack = call;
            _totalTimeInSeconds = time;
            _processedTimeInSeconds = 0.0f;
            _isNeedInvoke = true;
            // Reciprocal of the flight time, cached so Tick can turn elapsed time into a 0–1
            // fraction by multiplying.
            _totalTimeInSecondsRatio = Common.MathUtils.SafeDivideFloat(1.0f, _totalTimeInSeconds);
        }

        public void Tick(Transform transform, float deltaTimeInSecond)
        {
            if (null == transform || !_isNeedInvoke)
            {
                return;
            }

            _processedTimeInSeconds += deltaTimeInSecond;
            // Example: for a 2 s flight the reciprocal is 0.5, so 1.5 s elapsed gives 0.75. A time
            // of zero or less finishes on the first tick.
            float ratio = _totalTimeInSeconds <= 0.0f ? 1.0f : System.Math.Min(_processedTimeInSeconds * _totalTimeInSecondsRatio, 1.0f);
            if (ratio >= 1.0f)
            {
                transform.position = _p2;

                _isNeedInvoke = false;

                if (null != _callBack)
                {
                    _callBack();
                }
            }
            else
            {
                // B(t) = (1−t)²·p0 + 2t(1−t)·p1 + t²·p2. At t = 0.5 this is 0.25·p0 + 0.5·p1 +
                // 0.25·p2.
                Vector3 b = (1 - ratio) * (1 - ratio) * _p0 + 2 * ratio * (1 - ratio) * _p1 + ratio * ratio * _p2;
                // Looks at the next point before moving onto it, so the transform faces its
                // direction of travel.
                transform.LookAt(b);
                transform.position = b;
                if (transform.position.Equals(_p2))
                {
                    _isNeedInvoke = false;
                    if (null != _callBack)
                    {
                        _callBack();
                    }
                }
            }

        }

        /// <summary>
        /// Leaves the callback and the cached reciprocal in place; Play overwrites both before the
        /// next flight.
        /// </summary>
        public void Reset()
        {
            _isNeedInvoke = false;
            _totalTimeInSeconds = 0.0f;
            _processedTimeInSeconds = 0.0f;
            _p0 = Vector3.zero;
            _p1 = Vector3.zero;
            _p2 = Vector3.zero;
        }

    }
}
