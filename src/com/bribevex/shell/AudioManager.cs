/*
 * Keeps an AudioRoot child under the given root, reusing an existing child of that name or
 * creating one, and calls TouchComponent for an AudioListener on the scene camera when that camera
 * is set.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.shell
{
    public class AudioManager
    {
        private const string RootName = "AudioRoot";
        private readonly Transform _rootTransform;

        public AudioManager(Transform rootTransform)
        {
            _rootTransform = rootTransform.Find(RootName);
            if (null == _rootTransform)
            {
                _rootTransform = new GameObject(RootName).transform;
                _rootTransform.parent = rootTransform;
            }
            // ShellUnitySDKManager.Awake sets SceneCamera before it constructs this class.
            Camera sceneCamera = UnitySingletonPersistent<ShellUnitySDKManager>.Instance.SceneCamera;
            if (null != sceneCamera)
            {
                GameObjectHelper.TouchComponent<AudioListener>(sceneCamera.gameObject);
            }
        }
    }
}
