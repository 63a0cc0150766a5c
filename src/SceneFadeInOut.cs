using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a full screen image to black or to clear over the given seconds; zero seconds is instant.
/// </summary>
public class SceneFadeInOut : MonoBehaviour
{
	public Image fadeImage;

	float targetAlpha;
	float fadeSpeed;

	public void FadeToBlack(float seconds)
	{
		StartFade(1f, seconds);
	}

	public void FadeToClear(float seconds)
	{
		StartFade(0f, seconds);
	}

	void StartFade(float alpha, float seconds)
	{
		targetAlpha = alpha;
		fadeSpeed = seconds > 0f ? 1f / seconds : Mathf.Infinity;
		if (seconds <= 0f)
		{
			SetAlpha(alpha);
		}
	}

	void SetAlpha(float alpha)
	{
		Color color = fadeImage.color;
		color.a = alpha;
		fadeImage.color = color;
	}

	void Update()
	{
		SetAlpha(Mathf.MoveTowards(fadeImage.color.a, targetAlpha, fadeSpeed * Time.deltaTime));
	}
}
