// Stand-in for the Unity engine's rendering parts (cameras, lights, particles, renderers, materials,
// textures, text meshes, canvases): a plain replacement written from what the game's scripts call, so the
// game's logic can run without the engine. Nothing is drawn; these only hold their values.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static Camera mainCache;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                if (mainCache && mainCache.isActiveAndEnabled && mainCache.tag == "MainCamera")
                {
                    return mainCache;
                }
                mainCache = null;
                foreach (Component component in EngineState.components)
                {
                    if (component is Camera camera && !camera.isDestroyed && camera.isActiveAndEnabled &&
                        camera.tag == "MainCamera")
                    {
                        mainCache = camera;
                        break;
                    }
                }
                return mainCache;
            }
        }

        /// <summary>A point v.z in front of the camera, offset sideways by the viewport position.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            // Sideways offsets scale only with depth, as for a fixed field of view, while Unity's
            // version uses the camera's field of view and aspect.
            Transform t = transform;
            return t.position + t.forward * position.z + t.right * ((position.x - 0.5f) * position.z) +
                   t.up * ((position.y - 0.5f) * position.z);
        }

        internal static void ResetState()
        {
            mainCache = null;
        }
    }

    public class Light : Behaviour
    {
    }

    public class Projector : Behaviour
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public bool enableEmission { get; set; } = true;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        public Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }
    }

    public class Renderer : Component
    {
        private Material sharedMaterialValue;

        public Material sharedMaterial
        {
            get => sharedMaterialValue;
            set => sharedMaterialValue = value;
        }

        /// <summary>
        /// Returns the shared material itself, while Unity's getter gives the renderer its own copy
        /// on first use.
        /// </summary>
        public Material material
        {
            get => sharedMaterial;
            set => sharedMaterial = value;
        }

        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;

        public bool receiveShadows { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
    }

    public static class Graphics
    {
        /// <summary>
        /// Does nothing, while Unity copies the source into dest through the material.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
        }
    }

    public class TextMesh : Component
    {
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; } = "";
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;

        public float planeDistance { get; set; } = 100f;

        public Camera worldCamera { get; set; }
    }
}
