/*
 * Manages the level goals button and popup. The button group follows gameplay-blocking screens and
 * hides after a completed move; at each level start its three stars are tinted yellow for
 * completed goals and gray otherwise. UpdatePopup fills the popup's titles, descriptions and stars
 * from the active level, with goals 0, 1 and 2 feeding the _01, _02 and _03 fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelGoalsPopup : MonoBehaviour
{
	public GameObject uiPannel;
	public GameObject btnGroup;


	public Text txtLevelObjectiveTitle_01;
	public Text txtLevelObjectiveTitle_02;
	public Text txtLevelObjectiveTitle_03;

	public Text txtLevelObjectiveDesc_01;
	public Text txtLevelObjectiveDesc_02;
	public Text txtLevelObjectiveDesc_03;

	public Image imgLevelObjectiveStar_01;
	public Image imgLevelObjectiveStar_02;
	public Image imgLevelObjectiveStar_03;

	public Image imgLevelObjectiveStarOnBtn_01;
	public Image imgLevelObjectiveStarOnBtn_02;
	public Image imgLevelObjectiveStarOnBtn_03;

	// Use this for initialization
	void Start ()
	{
		Control.instance.OnLevelStartedEvent += OnLevelStarted;
		Control.instance.OnPlayerMoveCompleteEvent += OnPlayerMadeMove;
		ActiveMenuManager.instance.OnActiveMenuElementChangeEvent += OnScreenChanged;
		// Stays hidden until the first screen change shows it.
		btnGroup.SetActive(false);
	}

	void OnScreenChanged()
	{
		// This check ignores moves, so a screen change after a move shows the group again when
		// nothing blocks gameplay.
		if ( ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive() == true )
		{
			btnGroup.SetActive(false);
		}
		else
		{
			btnGroup.SetActive(true);
		}
	}

	void OnPlayerMadeMove()
	{
		btnGroup.SetActive(false);
	}

	void OnLevelStarted()
	{
		// Button stars reflect goal state at level start only; goals completed during the level
		// don't recolor them here.
		if ( LevelManager.instance.GetActiveLevel().IsLevelGoalComplete(0) == true)
		{
			imgLevelObjectiveStarOnBtn_01.color = Color.yellow;
		}
		else
		{
			imgLevelObjectiveStarOnBtn_01.color = Color.gray;
		}
		
		if ( LevelManager.instance.GetActiveLevel().IsLevelGoalComplete(1) == true)
		{
			imgLevelObjectiveStarOnBtn_02.color = Color.yellow;
		}
		else
		{
			imgLevelObjectiveStarOnBtn_02.color = Color.gray;
		}
		
		if ( LevelManager.instance.GetActiveLevel().IsLevelGoalComplete(2) == true)
		{
			imgLevelObjectiveStarOnBtn_03.color = Color.yellow;
		}
		else
		{
			imgLevelObjectiveStarOnBtn_03.color = Color.gray;
		}
	}

	/// <summary>
	/// Reads goal state at call time, so calling it as the popup opens shows current progress, e.g.
	/// only goal 0 done gives yellow, gray, gray.
	/// </summary>
	public void UpdatePopup()
	{
		txtLevelObjectiveTitle_01.text = LevelManager.instance.GetActiveLevel().GetLevelObjectiveName(0);
		txtLevelObjectiveTitle_02.text = LevelManager.instance.GetActiveLevel().GetLevelObjectiveName(1);
		txtLevelObjectiveTitle_03.text = LevelManager.instance.GetActiveLevel().GetLevelObjectiveName(2);

		txtLevelObjectiveDesc_01.text = LevelManager.instance.GetActiveLevel().GetLevelObjectiveDesc(0);
		txtLevelObjectiveDesc_02.text = LevelManager.instance.GetActiveLevel().GetLevelObjectiveDesc(1);
		txtLevelObjectiveDesc_03.text = LevelManager.instance.GetActiveLevel().GetLevelObjectiveDesc(2);

		if ( LevelManager.instance.GetActiveLevel().IsLevelGoalComplete(0) == true)
		{
			imgLevelObjectiveStar_01.color = Color.yellow;
		}
		else
		{
			imgLevelObjectiveStar_01.color = Color.gray;
		}

		if ( LevelManager.instance.GetActiveLevel().IsLevelGoalComplete(1) == true)
		{
			imgLevelObjectiveStar_02.color = Color.yellow;
		}
		else
		{
			imgLevelObjectiveStar_02.color = Color.gray;
		}
		
		if ( LevelManager.instance.GetActiveLevel().IsLevelGoalComplete(2) == true)
		{
			imgLevelObjectiveStar_03.color = Color.yellow;
		}
		else
		{
			imgLevelObjectiveStar_03.color = Color.gray;
		}
	}
}
