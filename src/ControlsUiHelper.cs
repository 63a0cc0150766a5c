/*
 * Shows a hand hint on level "001" unless a gameplay-blocking screen is up, and turns its own
 * object off on any other level or after the first move.
 */
using UnityEngine;

public class ControlsUiHelper : MonoBehaviour
{
	public GameObject handImage;

	private void Start()
	{
		handImage.SetActive(false);
	}

	void Update()
	{
		if ( LevelManager.instance.GetActiveLevelName() != "001")
		{
			this.gameObject.SetActive(false);
		}

		if ( ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive() == true )
		{
			handImage.SetActive(false);
		}
		else
		{
			handImage.SetActive(true);
		}

		// While Playing, the hand is shown even if a blocking screen hid it above.
		if ( Control.instance.gameState == GameState.Playing)
		{
			handImage.SetActive(true);
			if ( LevelManager.instance.movesTakenOnCurrentLevelPlay >= 1)
			{
				this.gameObject.SetActive(false);
			}
		}
	}
}
