// Stand-in for the Unity engine's rendering parts (cameras, lights, particles, renderers, materials,
// textures, text meshes, canvases): a plain replacement written from what the game's scripts call, so the
// game's logic can run without the engine. Nothing is drawn; these only hold their values.
using System;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
        TwoSided,
        ShadowsOnly
    }
}

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static Camera mainCache;

        public float fieldOfView { get; set; } = 60f;

        public bool orthographic { get; set; }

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
            Transform t = transform;
            return t.position + t.forward * position.z + t.right * ((position.x - 0.5f) * position.z) +
                   t.up * ((position.y - 0.5f) * position.z);
        }

        /// <summary>A plain perspective projection onto the screen; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 offset = position - t.position;
            float depth = Vector3.Dot(offset, t.forward);
            if (Math.Abs(depth) < 1e-6f)
            {
                return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, depth);
            }
            float halfHeight = depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfWidth = halfHeight * Screen.width / Math.Max(1, Screen.height);
            float x = 0.5f + Vector3.Dot(offset, t.right) / (2f * halfWidth);
            float y = 0.5f + Vector3.Dot(offset, t.up) / (2f * halfHeight);
            return new Vector3(x * Screen.width, y * Screen.height, depth);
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

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
        }

        public Shader shader { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        private Material sharedMaterialValue;
        private Material[] materialsValue = new Material[0];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => sharedMaterialValue;
            set
            {
                sharedMaterialValue = value;
                materialsValue = value == null ? new Material[0] : new[] { value };
            }
        }

        public Material material
        {
            get => sharedMaterial;
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get => (Material[])materialsValue.Clone();
            set
            {
                materialsValue = value == null ? new Material[0] : (Material[])value.Clone();
                sharedMaterialValue = materialsValue.Length > 0 ? materialsValue[0] : null;
            }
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

    public class Texture2D : Texture
    {
    }

    public class RenderTexture : Texture
    {
    }

    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest)
        {
        }

        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = Color.white;
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; } = "";
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;

        public float planeDistance { get; set; } = 100f;

        public Camera worldCamera { get; set; }
    }
}
