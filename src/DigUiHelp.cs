/*
 * Shows a dig hint on the level whose index equals firstLevelWithSandpit: root appears while the
 * player stands on a sandpit and hides when they step off, and the whole object turns off once the
 * sandpit is used. A level start with an index above 12 also turns it off.
 */
using UnityEngine;

public class DigUiHelp : MonoBehaviour
{
	public GameObject root;
	public bool uiHelperShown;
	public bool canShowUiHelper;
	public int firstLevelWithSandpit;

	// Use this for initialization
	void Start ()
	{
		Control.instance.OnLevelStartedEvent += OnLevelStarted;
		root.SetActive(false);
	}

	void OnLevelStarted()
	{
		if ( LevelManager.instance.GetIndexOfCurrentLevel() == firstLevelWithSandpit)
		{
			canShowUiHelper = true;
		}
		else if ( LevelManager.instance.GetIndexOfCurrentLevel() > 12)
		{
			this.gameObject.SetActive(false);
		}
	}

	void Update ()
	{
		if ( canShowUiHelper == false)
		{
			return;
		}

		if ( uiHelperShown == false )
		{
			if ( UnitManager.instance.GetPlayerUnitLogic().IsUnitStandingOnSandpit() == true )
			{
				root.SetActive(true);
				uiHelperShown = true;
			}
		}
		else
		{
			if ( UnitManager.instance.GetPlayerUnitLogic().IsUnitStandingOnSandpit() == false )
			{
				uiHelperShown = false;
				root.SetActive(false);
				return;
			}

			if ( UnitManager.instance.GetPlayerUnitLogic().isUsingSandpit  == true)
			{
				this.gameObject.SetActive(false);
			}
		}
	}
}
