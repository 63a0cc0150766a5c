/*
 * Recomputes the win-prize button on every menu change, level start and coin gain: it is shown
 * only when no gameplay-blocking screen is up and PrizeManager reports enough points.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameWinPrizeHelper : MonoBehaviour
{
	public GameObject btnGroup;

	// Use this for initialization
	void Start ()
	{
		ActiveMenuManager.instance.OnActiveMenuElementChangeEvent += UpdateBtnShown;
		Control.instance.OnLevelStartedEvent += UpdateBtnShown;
		PickupManager.instance.OnPlayerGotCoinsEvent += UpdateBtnShown;
		btnGroup.gameObject.SetActive(false);
		// Called once here so the group is correct before any event fires.
		UpdateBtnShown();
	}

	void UpdateBtnShown()
	{
		if ( ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive() == true )
		{
			btnGroup.gameObject.SetActive(false);
			return;
		}

		if ( PrizeManager.instance.EnoughPointsToAwardPrize() == false)
		{
			btnGroup.gameObject.SetActive(false);
			return;
		}

		btnGroup.gameObject.SetActive(true);
	}

	public void OnWinPrizeButtonPressed()
	{
		ActiveMenuManager.instance.SetLastScreenToGameplay();
	}
}
