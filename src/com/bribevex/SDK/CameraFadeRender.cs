/*
 * Fades the camera image over a set time by blitting each frame through a material whose "_Fade"
 * value drops from 1 toward 0. Once the time runs out it pins the value at 0 and disables itself.
 * Setting FadeTimeInSeconds starts a fade.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
    public class CameraFadeRender : MonoBehaviour
    {
        private const float FadeFrom = 1.0f;
        private const float FadeTo = 0.0f;

        private float _fadeSpeed = 0;
        
        private float _fadeValue;
        
        private float _leftTimeInSeconds;

        [SerializeField]
        private Material _material;

        public float FadeTimeInSeconds
        {
            set
            {
                _leftTimeInSeconds = value;
                if (value <= 0.0f)
                {
                    return;
                }
                // The rate reaches 0 exactly when the time runs out; a 2-second fade gives -0.5
                // per second.
                _fadeSpeed = -1.0f/value;
                _fadeValue = 1.0f;
            }
        }

        void Start()
        {
            // Replaces any material assigned in the inspector with one built from the shader found
            // at runtime.
            _material = new Material(Shader.Find("Custom/Camera/Fade"));
            _fadeValue = 1.0f;
        }

        // Postprocess the image  
        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            var deltaTime = Time.deltaTime;
            _fadeValue += _fadeSpeed * deltaTime;
            _leftTimeInSeconds -= deltaTime;
            // A zero or negative fade time skips the setup above, so the first rendered frame ends
            // the fade at 0.
            if (_leftTimeInSeconds < 0)
            {
                _fadeValue = 0;
                enabled = false;
            }
            _material.SetFloat("_Fade", _fadeValue);
            Graphics.Blit(source, destination, _material);
        }
    }
}
