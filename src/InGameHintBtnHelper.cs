/*
 * Shows the hint toggle once LevelManager activates the level's solution and keeps it in step with
 * menu screens; pressing it hides the solution and keeps the toggle hidden for the rest of that
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameHintBtnHelper : MonoBehaviour
{
	public GameObject hintToggleGroup;
	public Button hintToggleBtn;

	public bool isHintEnabledForLevel;
	public bool hasBtnbeenPressed;
	public string currentLevel;

	// Use this for initialization
	void Start ()
	{
		ActiveMenuManager.instance.OnActiveMenuElementChangeEvent += IniScreenChanged;
		Control.instance.OnLevelStartedEvent += OnLevelStarted;
		LevelManager.instance.OnLevelSolutionActivatedEvent += OnLevelHintActivated;
		OnLevelStarted();
	}

	public void OnClick()
	{
		hasBtnbeenPressed = true;
		hintToggleGroup.gameObject.SetActive(false);
		LevelManager.instance.HideSolutionInCurrentLevel();
	}

	void OnLevelHintActivated()
	{
		isHintEnabledForLevel = true;
		hintToggleGroup.gameObject.SetActive(true);
	}

	void OnLevelStarted()
	{
		// Hint state resets only when the active level name differs, so replaying the same level
		// keeps it; Start calls this to record the level already running.
		if ( currentLevel != LevelManager.instance.GetActiveLevelName() )
		{
			currentLevel = LevelManager.instance.GetActiveLevelName();
			hintToggleGroup.gameObject.SetActive(false);
			isHintEnabledForLevel = false;
			hasBtnbeenPressed = false;
		}
	}

	void IniScreenChanged()
	{
		if ( ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive() == true )
		{
			hintToggleGroup.gameObject.SetActive(false);
		}
		else
		{
			if ( isHintEnabledForLevel == true && hasBtnbeenPressed == false)
			{
				hintToggleGroup.gameObject.SetActive(true);
			}
		}
	}

}
