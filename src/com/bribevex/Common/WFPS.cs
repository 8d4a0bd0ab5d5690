/*
 * Measures frame rate over windows of at least half a second of real time and hands each result to
 * LogManager. The static instance points at the live component.
 */
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 帧率统计：每隔 UpdateInterval 秒计算一次帧率，并交给 LogManager 记录战斗帧率
    /// </summary>
    public class WFPS : MonoBehaviour
    {
        public static WFPS instance;

        private const float UpdateInterval = 0.5f;

        public float FPS { get; private set; }

        private float _intervalStart;
        private int _frames;

        private void Awake()
        {
            instance = this;
        }

        private void OnEnable()
        {
            // Restarts the window so time spent disabled is not counted.
            _intervalStart = Time.realtimeSinceStartup;
            _frames = 0;
        }

        private void Update()
        {
            ++_frames;
            var now = Time.realtimeSinceStartup;
            if (now - _intervalStart < UpdateInterval)
            {
                return;
            }

            // Frames divided by elapsed real time: 31 frames in 0.52 s give about 59.6.
            // realtimeSinceStartup ignores timeScale.
            FPS = _frames / (now - _intervalStart);
            _frames = 0;
            _intervalStart = now;
            LogManager.Instance.AddFPSData(FPS);
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
