/*
 * Clamps the attached camera's field of view every frame. LateUpdate runs after Update scripts, so
 * a change made earlier in the frame is corrected before rendering. The value is only written back
 * when clamping actually changed it.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 把场景摄像机的视野角限制在[_minFieldOfView, _maxFieldOfView]之间
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class CameraFieldOfViewLimit : MonoBehaviour
    {
        [SerializeField]
        private float _minFieldOfView = 10f;
        [SerializeField]
        private float _maxFieldOfView = 90f;

        private Camera _camera;

        private void Awake()
        {
            _camera = GetComponent<Camera>();
        }

        private void LateUpdate()
        {
            if (null == _camera)
            {
                return;
            }
            float fieldOfView = Mathf.Clamp(_camera.fieldOfView, _minFieldOfView, _maxFieldOfView);
            if (!Mathf.Approximately(fieldOfView, _camera.fieldOfView))
            {
                _camera.fieldOfView = fieldOfView;
            }
        }
    }
}
