/*
 * Orbit camera around a target transform. Each LateUpdate reads mouse buttons, touches, the scroll
 * wheel and the arrow-key axes, then rotates the camera, pans or moves the target on the ground
 * plane, and changes the orbit distance. Last, it places the camera _distance behind the target
 * along its view direction. Yaw and pitch live in _cameraAngleX and _cameraAngleY, and
 * _mousePosition holds the previous cursor position so drags use per-frame deltas.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    public class CameraLookAtController : MonoBehaviour
    {
        [SerializeField]
        private Transform _lookAt;
        private float _distance;
        [SerializeField]
        private float _speed = 10;
        private float _cameraAngleX;
        private float _cameraAngleY;
        private Vector3 _mousePosition;
        /// <summary>
        /// Re-aims the camera at the new target and takes the current gap to it as the orbit
        /// distance; a null target leaves the old distance in place.
        /// </summary>
        public Transform LookAt
        {
            set
            {
                _lookAt = value;
                transform.LookAt(_lookAt);
                if (null != _lookAt)
                {
                    _distance = null == _lookAt ? 0.0F : Vector3.Distance(_lookAt.position, transform.position);
                }
            }
        }
        private MouseButtonState _mouseButtonState;

        void Start()
        {
            if (null != _lookAt)
            {
                transform.LookAt(_lookAt);
                _distance = Vector3.Distance(_lookAt.position, transform.position);
            }
            var camEulerAngle = transform.eulerAngles;
            // _cameraAngleX holds yaw (rotation about y) and _cameraAngleY holds pitch (rotation
            // about x), matching the argument order of Quaternion.Euler below.
            _cameraAngleX = camEulerAngle.y;
            _cameraAngleY = camEulerAngle.x;
            _mouseButtonState = MouseButtonState.Normal;
            _mousePosition = Input.mousePosition;
        }

        private enum MouseButtonState
        {
            Normal = 0,

            LeftButtonDown = 1,

            RightButtonDown = 2,
        }



        void LateUpdate()
        {
            if (null == _lookAt)
            {
                return;
            }

            if (_mouseButtonState == MouseButtonState.Normal)
            {
                _mousePosition = Input.mousePosition;
            }

            if (Input.GetMouseButton(0))
            {
                _mouseButtonState = MouseButtonState.LeftButtonDown;
            }
            else if (Input.GetMouseButton(1))
            {
                _mouseButtonState = MouseButtonState.RightButtonDown;
            }
            else
            {
                _mouseButtonState = MouseButtonState.Normal;
            }

            // While a button is held, Left Shift or three touches turn the drag into a pan. Two
            // touches cancel both rotate and pan, so the pinch zoom below has the gesture to
            // itself.
            if (_mouseButtonState != MouseButtonState.Normal)
            {
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    _mouseButtonState = MouseButtonState.RightButtonDown;
                }
                if (Input.touchCount == 3)
                {
                    _mouseButtonState = MouseButtonState.RightButtonDown;
                }
                else if (Input.touchCount == 2)
                {
                    _mouseButtonState = MouseButtonState.Normal;
                }
            }

            switch (_mouseButtonState)
            {
                case MouseButtonState.LeftButtonDown:
                    //调整镜头方向
                    {
                        var newPos = Input.mousePosition;
                        var deltaPos = newPos - _mousePosition;
                        // Both axes scale by screen width, so a full-width drag turns 180 degrees:
                        // 100 pixels on a 1000-pixel-wide screen adds 18 degrees.
                        _cameraAngleX += deltaPos.x * 180.0F / Screen.width;
                        _cameraAngleY -= deltaPos.y * 180.0F / Screen.width;
                        if (180.0F < _cameraAngleX)
                        {
                            _cameraAngleX -= 360.0F;
                        }
                        else if (_cameraAngleX < -180.0F)
                        {
                            _cameraAngleX += 360.0F;
                        }
                        if (180.0F < _cameraAngleY)
                        {
                            _cameraAngleY -= 360.0F;
                        }
                        else if (_cameraAngleY < -180.0F)
                        {
                            _cameraAngleY += 360.0F;
                        }
                        transform.rotation = Quaternion.Euler(_cameraAngleY, _cameraAngleX, 0.0F);
                    }
                    break;
                case MouseButtonState.RightButtonDown:
                    //调整镜头位置
                    {
                        var newPos = Input.mousePosition;
                        var deltaPos = newPos - _mousePosition;
                        var camera = GetComponent<Camera>();
                        var fieldOfView = camera.fieldOfView;
                        // World units per pixel at the target's distance, since the visible height
                        // there is 2 x distance x tan(fov/2): distance 10, fov 60 and 1080 pixels
                        // give about 0.0107. The minus sign moves the target against the cursor,
                        // so the scene follows the drag, and zeroing y below keeps the pan
                        // horizontal.
                        var deltaLength = -2 * _distance * Mathf.Tan(0.5F * fieldOfView * Mathf.Deg2Rad) / camera.pixelHeight;
                        var retVal = transform.rotation * deltaPos * deltaLength;
                        retVal.y = 0.0F;
                        _lookAt.position += retVal;
                    }
                    break;
            }

            //鼠标滚轮
            var mouseSrollParam = Input.GetAxis("Mouse ScrollWheel");
            //双指放大缩小
            if (Input.touchCount == 2)
            {
                //取触点屏幕位置
                Vector2 oldTouchPos1 = Input.touches[0].position;
                Vector2 oldTouchPos2 = Input.touches[1].position;
                //上次手指触摸位置的向量
                Vector2 oldtouchVec = oldTouchPos1 - oldTouchPos2;
                //这次手指触摸位置的向量
                Vector2 touchVec = oldtouchVec - (Input.touches[0].deltaPosition - Input.touches[1].deltaPosition);
                //计算缩放比例
                float scale = oldtouchVec.magnitude / touchVec.magnitude;  //手指缩小的时候返回值<1 大于1返回值>1

                //安全級距
                scale = Mathf.Max(0.5F, scale);
                scale = Mathf.Min(2.0F, scale);

                // Pinch replaces the scroll value. The scale is clamped to 0.5..2 and passed as a
                // log so that Exp below undoes it: fingers going from 100 to 150 pixels apart give
                // scale 1.5, and distance 10 becomes about 6.67.
                mouseSrollParam = Mathf.Log(scale);
            }
            if (!MathUtils.IsEqual(mouseSrollParam, 0.0F))
            {
                // Positive input divides the distance, moving the camera closer; the 0.01 floor
                // keeps the camera from reaching the target.
                _distance /= Mathf.Exp(mouseSrollParam);
                if (_distance < 0.01F)
                {
                    _distance = 0.01F;
                }
            }

            //移动lookat点
            //按左右方向键，移动水平方向
            var horizontal = Input.GetAxis("Horizontal");
            if (!MathUtils.IsEqual(horizontal, 0.0F))
            {
                var retVal = transform.right;
                retVal.y = 0.0F;
                if (1e-4F < retVal.sqrMagnitude)
                {
                    retVal.Normalize();
                }
                retVal *= _speed * horizontal * Time.deltaTime;
                _lookAt.position += retVal;
            }
            //按上下方向键，移动垂直方向
            var vertical = Input.GetAxis("Vertical");
            if (!MathUtils.IsEqual(vertical, 0.0F))
            {
                // Crossing the camera's right with world up gives its forward direction flattened
                // onto the ground, so Vertical moves the target forward and back. The length check
                // avoids normalizing a near-zero vector.
                var retVal = Vector3.Cross(transform.right, Vector3.up);
                retVal.y = 0.0F;
                if (1e-4F < retVal.sqrMagnitude)
                {
                    retVal.Normalize();
                }
                retVal *= _speed * vertical * Time.deltaTime;
                _lookAt.position += retVal;
            }

            // Places the camera _distance behind the target along its own facing, which keeps the
            // target centred after this frame's rotation, pan or zoom.
            transform.position = transform.rotation * new Vector3(0.0F, 0.0F, -_distance) + _lookAt.position;
            // Stored every frame so the next frame's drag delta covers one frame only.
            _mousePosition = Input.mousePosition;
        }
    }
}
