/*
 * Shows the pause group from each level start until the first completed move, hiding it in between
 * while any gameplay-blocking screen is up.
 */
using UnityEngine;

public class InGamePauseBtnHelper : MonoBehaviour
{
	public GameObject pauseBtnGroup;

	public bool hasPlayerMadeMove;

	// Use this for initialization
	void Start ()
	{
		ActiveMenuManager.instance.OnActiveMenuElementChangeEvent += IniScreenChanged;
		Control.instance.OnLevelStartedEvent += OnLevelStarted;
		Control.instance.OnPlayerMoveCompleteEvent += OnPlayerMadeMove;
		hasPlayerMadeMove = false;
		pauseBtnGroup.gameObject.SetActive(false);
		IniScreenChanged();
	}

	void OnPlayerMadeMove()
	{
		pauseBtnGroup.gameObject.SetActive(false);
		hasPlayerMadeMove = true;
	}

	void OnLevelStarted()
	{
		hasPlayerMadeMove = false;
		pauseBtnGroup.gameObject.SetActive(true);
		// Applied right away in case a blocking screen is already open.
		IniScreenChanged();
	}

	void IniScreenChanged()
	{
		// After a move, screen changes can't bring the group back; only OnLevelStarted clears the
		// flag.
		if ( hasPlayerMadeMove == true)
		{
			return;
		}

		if ( ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive() == true )
		{
			pauseBtnGroup.gameObject.SetActive(false);
		}
		else
		{
			pauseBtnGroup.gameObject.SetActive(true);
		}
	}
}
