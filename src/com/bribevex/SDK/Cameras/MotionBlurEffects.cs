/*
 * Camera image effect that runs the rendered frame through a material built from CurShader. On
 * every OnRenderImage it pushes the inspector values and the source resolution into that material.
 * The Material property creates the material lazily, hidden and not saved with the scene, and
 * OnDisable destroys it. With no shader the frame is copied through unchanged. ExecuteInEditMode
 * lets the effect run in the editor as well.
 */
using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    [ExecuteInEditMode]
    public class MotionBlurEffects : MonoBehaviour
    {

        [Range(5, 50)]
        public float IterationNumber = 15;
        [Range(-0.5f, 0.5f)]
        public float Intensity = 0.125f;
        [Range(-2, 2)]
        public float OffsetX = 0.5f;
        [Range(-2, 2)]
        public float OffsetY = 0.5f;

        [Range(0f, 0.5f)]
        public float QuYu = 0.08f;
        [Range(0f, 1f)]
        public float QuYuIntensity = 0.5f;
        public Shader CurShader;
        private Material _curMaterial;

        public Material Material
        {
            get
            {
                if (_curMaterial != null)
                {
                    return _curMaterial;
                }
                // A destroyed material compares equal to null in Unity, so after OnDisable the
                // next access builds a fresh one.
                _curMaterial = new Material(CurShader);
                _curMaterial.hideFlags = HideFlags.HideAndDontSave;
                return _curMaterial;
            }
        }


        public void Copy(MotionBlurEffects motionBlur)
        {
            if (null == motionBlur)
            {
                return;
            }
            CurShader = motionBlur.CurShader;
            IterationNumber = motionBlur.IterationNumber;
            Intensity = motionBlur.Intensity;
            OffsetX = motionBlur.OffsetX;
            OffsetY = motionBlur.OffsetY;
            QuYu = motionBlur.QuYu;
            QuYuIntensity = motionBlur.QuYuIntensity;
            // Takes the other component's material object itself, creating it there if needed, so
            // both components then use one material and OnDisable on either destroys it.
            _curMaterial = motionBlur.Material;
        }

        void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
        {
            if (CurShader == null)
            {
                Graphics.Blit(sourceTexture, destTexture);
                return;
            }
            Material.SetFloat("IterationNumber", IterationNumber);
            Material.SetFloat("Intensity", Intensity);
            Material.SetFloat("OffsetX", OffsetX);
            Material.SetFloat("OffsetY", OffsetY);

            Material.SetFloat("QuYu", QuYu);
            Material.SetFloat("QuYuIntensity", QuYuIntensity);
            //Blit screen
            Material.SetVector("_ScreenResolution",
                               new Vector4(sourceTexture.width, sourceTexture.height, 0, 0));


            Graphics.Blit(sourceTexture, destTexture, Material);
        }

        void OnDisable()
        {
            if (_curMaterial)
            {
                DestroyImmediate(_curMaterial);
            }
        }
    }


}
