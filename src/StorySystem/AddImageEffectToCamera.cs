/*
 * Passes each rendered frame through the material with Graphics.Blit. Start disables the component
 * when the material or its shader is missing or the shader is unsupported, which stops the effect.
 */
using UnityEngine;
namespace StorySystem
{
    [RequireComponent(typeof(Camera))]
    [ExecuteInEditMode]
    public class AddImageEffectToCamera : MonoBehaviour
    {
        public Material material;

        void Start()
        {
            if (null == material || null == material.shader || !material.shader.isSupported)
            {
                enabled = false;
            }
        }

        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            Graphics.Blit(source, destination, material);
        }
    }
}
