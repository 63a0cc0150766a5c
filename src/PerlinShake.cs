/*
 * Shakes the main camera for a set time, using Perlin-style noise offsets that fade out over the
 * second half of the shake.
 */
using UnityEngine;
using System.Collections;

public class PerlinShake : MonoBehaviour
{
	public bool test;
	
	public float duration = 0.5f;
	public float speed = 1f;
	public float magnitude = 0.1f;


	/// <summary>
	/// Stops any running shake first, so a repeated call restarts the shake instead of stacking
	/// two.
	/// </summary>
	public void PlayShake()
	{
		StopAllCoroutines();
		StartCoroutine("Shake");
	}

	/// <summary>
	/// Setting test in the Inspector fires one shake and then clears the flag.
	/// </summary>
	void Update () {
		if (test)
		{
			test = false;
			PlayShake();
		}
	}

	IEnumerator Shake () {
		float elapsed = 0.0f;

		Vector3 originalCamPos = Camera.main .transform.position;

		// Using a random start in the noise field makes each shake's path different.
		float randomStart = Random.Range(-1000.0f, 1000.0f);

		while (elapsed < duration) {

			elapsed += Time.deltaTime; 

			float percentComplete = elapsed / duration; 
			// The damper stays at 1 until halfway, then falls linearly, giving 0.5 at 75% and 0 at
			// the end.
			float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);

			// map noise to  -1, 1
			float alpha = randomStart + speed * percentComplete;

			// Mapping v to 2v − 1 sends 0.5 to 0; the two axes read different noise coordinates.
			float x = Util.Noise.GetNoise(alpha, 0.0, 0.0) * 2.0f - 1.0f;
			float y = Util.Noise.GetNoise(0.0, alpha, 0.0) * 2.0f - 1.0f;

			x *= magnitude * damper;
			y *= magnitude * damper;

			Camera.main.transform.position = new Vector3(x + originalCamPos.x, y + originalCamPos.y, originalCamPos.z);

			yield return null;
		}

		// Puts the camera back at the position captured at the start.
		Camera.main.transform.position = originalCamPos;
	}
}
