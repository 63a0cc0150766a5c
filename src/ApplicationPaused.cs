/*
 * Reacts to the app losing or regaining focus or being paused. It records the flag and posts one
 * of two sound events depending on focus. It then opens the pause menu only when no
 * gameplay-blocking screen is up. CheckIfCanShowPauseScreen separately tells the game-flow state
 * machine whether to go to the pause menu or finish.
 */
using UnityEngine;
using UnityEngine.UI;

public class ApplicationPaused : MonoBehaviour {
	public GameObject pauseMenu;
	public bool isPaused;
	private void OnApplicationFocus(bool focusStatus) {
		// Unity passes true when the app gains focus, so the pause screen opens on return rather
		// than on leaving.
		isPaused = focusStatus;
		if (isPaused == true) 
		{
			AkSoundEngine.PostEvent (3679762312u, gameObject);
		}
		else
		{
			AkSoundEngine.PostEvent (3864097025u, gameObject);
		}
		ShowPauseScreen ();
	}
	private void OnApplicationPause(bool pauseStatus) {
		isPaused = pauseStatus;
		ShowPauseScreen ();
	}
	void ShowPauseScreen()
	{
		if (isPaused == true && ActiveMenuManager.instance && !ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive ()) {
			Control.instance.gameflowFSM.SetState ("PauseMenuScreen");
			pauseMenu.SetActive(true);
		}
		// Reset on every call, so isPaused is only true for the short span between a callback and
		// this check.
		isPaused = false;
	}
	public void CheckIfCanShowPauseScreen() 
	{
		// Pausing needs all three: the game is in the Playing state, no blocking screen is active,
		// and the level goals are not yet met.
		if (Control.instance.gameState == GameState.Playing && !ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive () && !Control.instance.HaveLevelGoalRequirementsBeenMet()) {
			Control.instance.gameflowFSM.SendEvent ("GoToPauseMenu");
		} else {
			Control.instance.gameflowFSM.SendEvent ("FINISHED");
		}
	}

}
