/*
 * Persistent holder of the scene camera, the screen device and the audio manager; Awake creates
 * them, and Init, called by Shell, loads the screen device with a 720 by 1280 size.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.shell
{
    public class ShellUnitySDKManager : UnitySingletonPersistent<ShellUnitySDKManager>
    {
        public Camera SceneCamera
        {
            get;
            set;
        }

        public ScreenDevice ScreenDevice
        {
            get;
            private set;
        }

        public AudioManager AudioManager
        {
            get;
            private set;
        }

        public void Init()
        {
            ScreenDevice.Load(new Vector2(720, 1280));
        }

        private void Awake()
        {
            // SceneCamera is set first because the AudioManager constructor reads it.
            SceneCamera = Camera.main;
            ScreenDevice = new ScreenDevice();
            AudioManager = new AudioManager(this.transform);
        }

        public void Tick(float deltaTimeInSecond)
        {

        }

        public void FixedTick(float deltaTimeInSecond)
        {

        }
    }
}
