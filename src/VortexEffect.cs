/*
 * Vortex image effect that passes its angle, center and radius to ImageEffects.RenderDistortion
 * each frame.
 */
using UnityEngine;

[ExecuteInEditMode, AddComponentMenu ("Image Effects/Displacement/Vortex")]
public class VortexEffect : ImageEffectBase
{
	/// <summary>
	/// Same setup as the twirl effect, except the default radius is 0.4.
	/// </summary>
	public Vector2 radius = new Vector2 (0.4f, 0.4f);
	public float angle = 50f;
	public Vector2 center = new Vector2 (0.5f, 0.5f);

	private void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		ImageEffects.RenderDistortion (this.material, source, destination, this.angle, this.center, this.radius);
	}
}
