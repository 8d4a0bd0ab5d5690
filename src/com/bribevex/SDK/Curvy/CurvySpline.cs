/*
 * Stores control points in the component's local space and evaluates a cubic Hermite curve through
 * them, with each tangent weighted between the previous and next chord by Bias. A cumulative
 * chord-length table is rebuilt lazily whenever the points or Bias have changed, and it backs
 * Length and DistanceToTF so callers can move by arc length rather than by raw TF. Interpolate and
 * GetTangent convert local results through the transform, so the whole curve moves with the
 * object. RefreshToAimedTarget rewrites only the first and last points from the source and
 * destination settings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.SDK.Curvy
{
    /// <summary>
    /// 样条线: 控制点存于自身的局部坐标系, 随transform移动; TF为整条线上0~1的参数
    /// </summary>
    public class CurvySpline : MonoBehaviour
    {
        /// <summary>
        /// Arc length is approximated by straight chords: with 3 control points there are 2
        /// segments, giving 32 chords and 33 table entries.
        /// </summary>
        private const int SamplesPerSegment = 16;

        private readonly List<Vector3> _points = new List<Vector3>();
        /// <summary>
        /// Entry k is the distance from the start to sample k, which lies at TF k/(entries-1); the
        /// table is empty while there are fewer than two points.
        /// </summary>
        private readonly List<float> _sampleLengths = new List<float>();
        /// <summary>
        /// Starts true so the first Length or DistanceToTF call builds the table; every change to
        /// points or Bias sets it again.
        /// </summary>
        private bool _isDirty = true;
        private float _bias;

        public CurvyInterpolation Interpolation { get; set; }

        /// <summary>
        /// TCB曲线的偏向: 负值偏向下一个控制点, 正值偏向上一个控制点
        /// </summary>
        public float Bias
        {
            get { return _bias; }
            set
            {
                // At -1 the tangent uses only the chord to the next point, at 1 only the chord
                // from the previous point, and at 0 it averages both.
                _bias = Mathf.Clamp(value, -1f, 1f);
                _isDirty = true;
            }
        }

        /// <summary> 起点(父节点坐标系) </summary>
        public Vector3 SourcePosition { get; set; }

        /// <summary> 终点(世界坐标), 没有DestTransform时使用 </summary>
        public Vector3 DestPosition { get; set; }

        /// <summary> 终点所跟随的Transform </summary>
        public Transform DestTransform { get; set; }

        /// <summary> 终点的世界坐标偏移 </summary>
        public Vector3 DestOffset { get; set; }

        internal float Length
        {
            get
            {
                Refresh();
                return _sampleLengths.Count == 0 ? 0f : _sampleLengths[_sampleLengths.Count - 1];
            }
        }

        public static CurvySpline Create()
        {
            return new GameObject("CurvySpline").AddComponent<CurvySpline>();
        }

        public void Clear()
        {
            _points.Clear();
            _isDirty = true;
        }

        /// <summary>
        /// 按世界坐标添加控制点
        /// </summary>
        public void Add(params Vector3[] worldPositions)
        {
            if (null == worldPositions)
            {
                return;
            }
            foreach (var worldPosition in worldPositions)
            {
                // Points are converted to local space when added, so moving the transform later
                // carries them along.
                _points.Add(transform.InverseTransformPoint(worldPosition));
            }
            _isDirty = true;
        }

        /// <summary>
        /// 起点放到SourcePosition, 终点放到目标(DestTransform或DestPosition加上DestOffset); 没有目标时终点不变
        /// </summary>
        public void RefreshToAimedTarget()
        {
            var parent = transform.parent;
            // SourcePosition is read in the parent's space, or world space without a parent, then
            // brought into this spline's local space.
            var source = transform.InverseTransformPoint(null != parent ? parent.TransformPoint(SourcePosition) : SourcePosition);
            // Without DestTransform, a DestPosition of exactly the world origin counts as no
            // target, and the last point is left as it is.
            bool hasTarget = null != DestTransform || DestPosition != Vector3.zero;
            Vector3 target = transform.InverseTransformPoint((null != DestTransform ? DestTransform.position : DestPosition) + DestOffset);
            if (_points.Count == 0)
            {
                _points.Add(source);
            }
            // Only the endpoints are overwritten; interior points are kept, and with a target a
            // lone point gains a second point to hold it.
            _points[0] = source;
            if (hasTarget)
            {
                if (_points.Count == 1)
                {
                    _points.Add(target);
                }
                _points[_points.Count - 1] = target;
            }
            _isDirty = true;
        }

        /// <summary>
        /// TF(0~1)处的世界坐标
        /// </summary>
        internal Vector3 Interpolate(float tf)
        {
            return transform.TransformPoint(InterpolateLocal(tf));
        }

        /// <summary>
        /// TF处的世界切线方向(未归一化)
        /// </summary>
        internal Vector3 GetTangent(float tf)
        {
            // Central difference over ±0.001 TF, clamped so it is one-sided at 0 and 1; its length
            // grows with point spacing, so it is not normalized.
            const float step = 0.001f;
            float from = Mathf.Clamp01(tf - step);
            float to = Mathf.Clamp01(tf + step);
            return Interpolate(to) - Interpolate(from);
        }

        /// <summary>
        /// 从起点沿线走distance的距离所在的TF
        /// </summary>
        internal float DistanceToTF(float distance)
        {
            Refresh();
            int count = _sampleLengths.Count;
            // Fewer than two entries means fewer than two control points; any non-positive
            // distance maps to the start.
            if (count < 2 || distance <= 0f)
            {
                return 0f;
            }
            float length = _sampleLengths[count - 1];
            if (distance >= length)
            {
                return 1f;
            }
            // Binary search for neighbouring samples with _sampleLengths[low] <= distance <
            // _sampleLengths[high].
            int low = 0;
            int high = count - 1;
            while (high - low > 1)
            {
                int mid = (low + high) / 2;
                if (_sampleLengths[mid] <= distance)
                {
                    low = mid;
                }
                else
                {
                    high = mid;
                }
            }
            float span = _sampleLengths[high] - _sampleLengths[low];
            float part = span > 0f ? (distance - _sampleLengths[low]) / span : 0f;
            // Example: two points, 16 chords of length 1 each, so 17 entries; distance 4.5 gives
            // low 4, high 5, part 0.5 and TF 4.5/16 ≈ 0.281.
            return (low + part) / (count - 1);
        }

        private void Refresh()
        {
            if (!_isDirty)
            {
                return;
            }
            _isDirty = false;
            _sampleLengths.Clear();
            if (_points.Count < 2)
            {
                return;
            }
            // Samples are evenly spaced in TF, not in distance.
            int samples = (_points.Count - 1) * SamplesPerSegment;
            float total = 0f;
            Vector3 last = InterpolateLocal(0f);
            _sampleLengths.Add(0f);
            for (int i = 1; i <= samples; i++)
            {
                Vector3 current = InterpolateLocal((float)i / samples);
                total += Vector3.Distance(last, current);
                _sampleLengths.Add(total);
                last = current;
            }
        }

        private Vector3 InterpolateLocal(float tf)
        {
            int count = _points.Count;
            if (count == 0)
            {
                return Vector3.zero;
            }
            if (count == 1)
            {
                return _points[0];
            }
            // Example with 4 points: TF 0.5 gives f 1.5, i 1 and u 0.5, the middle of the segment
            // between points 1 and 2; TF 1 gives f 3, i clamped to 2 and u 1, which is the last
            // point.
            float f = Mathf.Clamp01(tf) * (count - 1);
            int i = Mathf.Min((int)f, count - 2);
            float u = f - i;
            Vector3 p1 = _points[i];
            Vector3 p2 = _points[i + 1];
            // At the ends the missing neighbour is the endpoint itself, so the end tangent comes
            // only from the adjacent chord.
            Vector3 p0 = i > 0 ? _points[i - 1] : p1;
            Vector3 p3 = i + 2 < count ? _points[i + 2] : p2;
            Vector3 m1 = (1f + _bias) * 0.5f * (p1 - p0) + (1f - _bias) * 0.5f * (p2 - p1);
            Vector3 m2 = (1f + _bias) * 0.5f * (p2 - p1) + (1f - _bias) * 0.5f * (p3 - p2);
            float u2 = u * u;
            float u3 = u2 * u;
            // Hermite basis: u 0 returns p1 and u 1 returns p2, so the curve passes through every
            // control point.
            return (2f * u3 - 3f * u2 + 1f) * p1 + (u3 - 2f * u2 + u) * m1 + (-2f * u3 + 3f * u2) * p2 + (u3 - u2) * m2;
        }
    }
}
