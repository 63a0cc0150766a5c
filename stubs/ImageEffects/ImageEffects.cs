// Stand-in for the Standard Assets image-effect helpers (ImageEffectBase, ImageEffects, DepthOfField):
// the component data the game sets is kept; nothing is drawn. Written from the game's calls.
using UnityEngine;

/// <summary>Base of the shader-driven screen effects: owns the effect's material.</summary>
public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;

	Material m_Material;

	protected Material material
	{
		get
		{
			if (m_Material == null)
				m_Material = new Material(shader);
			return m_Material;
		}
	}
}

public static class ImageEffects
{
	/// <summary>Draws a distorted copy of src into dst; no drawing happens here.</summary>
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination,
		float angle, Vector2 center, Vector2 radius)
	{
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class DepthOfField : MonoBehaviour
	{
		public Transform focalTransform;
	}
}
