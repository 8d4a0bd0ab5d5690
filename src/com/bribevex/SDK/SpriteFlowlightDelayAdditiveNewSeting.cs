/*
 * Scrolls the _FlowlightTex texture offset of an Image's material from a start to an end value,
 * repeating after an initial delay. Move runs on each enable: it stops earlier tasks, then
 * schedules a delayed loop in TaskQueueManager under a group named by this.ToString(). Each loop
 * run starts one tween lasting _duraturnTime, and runs are _duraturnTime plus _intervalTime apart.
 * Disabling stops the group.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using DG.Tweening;

namespace com.bribevex.SDK
{
    public class SpriteFlowlightDelayAdditiveNewSeting : MonoBehaviour
    {
        [SerializeField] private MoveDirection _moveDirection;
        [SerializeField] private float _offsetEndValue = 1.0f;
        [SerializeField] private float _offsetStartValue = 0.0f;
        [SerializeField] private float _duraturnTime = 1.0f;
        [SerializeField] private float _intervalTime = 1.0f;
        [SerializeField] private bool _isLoop = false;
        [SerializeField] private int _count = 0;
        [SerializeField] private float _delayTime;

        private Image _image;
        private Material _material;

        public void Awake()
        {
            if (_image == null)
            {
                _image = GetComponent<Image>();
            }

            if (_image == null)
            {
                LogManager.LogError(new[] {"_image == null:"});
                return;
            }

            if (_material == null)
            {
                _material = _image.material;
            }

            MaterialInit();
        }

        public void OnEnable()
        {
            Move();
        }

        public void OnDisEnable()
        {
            Distory();
        }

        private void OnDisable()
        {
            Distory();
        }

        private void Distory()
        {
            // Stopping the group by name cancels both the pending delay and the loop.
            ManagerMediator.TaskQueueManager.StopGroup(this.ToString());  
        }
        
        private void Move()
        {
            // Clearing earlier tasks first keeps repeated enables from stacking loops.
            Distory();
            int count = 0;
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                ManagerMediator.TaskQueueManager.LoopAction(() =>
                {
                    count++;
                    // The group is stopped before that run's tween starts, so the last run still
                    // plays. _count 3 gives three sweeps, and _count 0 without looping gives one.
                    if (_isLoop == false && count >= _count)
                        ManagerMediator.TaskQueueManager.StopGroup(this.ToString());
                    DoValueActing(_offsetStartValue, _offsetEndValue);
                }, () => _duraturnTime + _intervalTime ,false,this.ToString());
            }, _delayTime, this.ToString());
            
        }

        private void DoValueActing(float start, float end)
        {
            TweenBase.DoValueActing(value =>
            {
                // Horizontal moves the x offset with y fixed at 1; any other direction moves y
                // with x at 0.
                bool isHorizontal = _moveDirection == MoveDirection.Horizontal;
                _material.SetTextureOffset("_FlowlightTex",
                    isHorizontal ? new Vector2(value, 1.0f) : new Vector2(0.0f, value));
            }, start, end, _duraturnTime);
        }

        private void MaterialInit()
        {
        }
    
    }
}
