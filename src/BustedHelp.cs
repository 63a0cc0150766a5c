/*
 * Counts how often the player is busted in the current level. At the next level start it shows a
 * help panel once the count reaches FAIL_ATTEMPTS_TO_SHOW_PROMT. The panel shows at most once per
 * run of this component. After that, busts are no longer counted.
 */
using UnityEngine;
using UnityEngine.UI;

public class BustedHelp : MonoBehaviour {
	public int FAIL_ATTEMPTS_TO_SHOW_PROMT = 3;

	public GameObject uiHelpPannel;
	
	bool hasHelpPannelBeenShownThisPlaythrough;

	public string lastActiveLevelName;
	public int timesBustedInActiveLevel;
	
	void Start () {
		Control.instance.OnLevelStartedEvent+= OnLevelStarted;
		Control.instance.OnBustedEvent += OnPlayerBusted;
		uiHelpPannel.SetActive (false);
	}

	void OnLevelStarted()
	{
		if (AdManager.instance.CanShowAd () == false) {
			return;
		}
		if (hasHelpPannelBeenShownThisPlaythrough) {
			return;
		}
		if (LevelManager.instance.HasSolutionBeenActivatedInCurrentLevel ()) {
			return;
		}
		if (LevelManager.instance.GetActiveLevel ().GetLevelStars () >= 3) {
			return;
		}
		// The count resets whenever the active level changes. This happens before the
		// blocking-screen check, so it still resets on a blocked start.
		if (lastActiveLevelName != LevelManager.instance.GetActiveLevelName ()) {
			lastActiveLevelName = LevelManager.instance.GetActiveLevelName ();
			timesBustedInActiveLevel = 0;
		}
		if (ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive ()) 
		{
			return;
		}
		
		// With the default of 3, being busted three times in level A shows the panel at the fourth
		// start of A.
		if (timesBustedInActiveLevel >= FAIL_ATTEMPTS_TO_SHOW_PROMT) 
		{
			uiHelpPannel.SetActive (true);
			timesBustedInActiveLevel=0;
			hasHelpPannelBeenShownThisPlaythrough = true;
		}
	}

	void OnPlayerBusted()
	{
		if (hasHelpPannelBeenShownThisPlaythrough) 
		{
			return;
		}
		timesBustedInActiveLevel++;
	}
}
