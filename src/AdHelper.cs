/*
 * Runs the hint-selection panel, where the player picks one of the active level's three objectives
 * and gets its solution either for free or by watching a rewarded ad. ShowHintSelectPanel fills
 * the three rows and chooses between the free path and the ad path. GetHint stores the picked
 * index in hintObjectiveRequested. If an ad is needed, AdShownOk or AdShownFailed later receives
 * the result through AdManager events and reads that stored index. Every path that reveals a
 * solution sends a gameflowFSM event, enables the solution and then replays the level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AdHelper : MonoBehaviour 
{
	public GameObject hintSelectScreen;
	public GameObject problemWithAdsScreen;
	public GameObject usedAllAdsUpScreen;
	public List<GameObject> watchVideoImages = new List<GameObject> ();
	
	public Text txtLevelObjectiveTitle_01;
	public Text txtLevelObjectiveTitle_02;
	public Text txtLevelObjectiveTitle_03;
	
	public Text txtLevelObjectiveDesc_01;
	public Text txtLevelObjectiveDesc_02;
	public Text txtLevelObjectiveDesc_03;
	
	public Button hintBtn_01;
	public Button hintBtn_02;
	public Button hintBtn_03;
	
	public Image imgLevelObjectiveStar_01;
	public Image imgLevelObjectiveStar_02;
	public Image imgLevelObjectiveStar_03;
	
	public int hintObjectiveRequested;
	public Text getHintText;
	public GameObject getFreeHintPugBtn;
	
	/// <summary>
	/// Subscribes once for the object's lifetime; both handlers ignore ad results whose reason is
	/// not Solution.
	/// </summary>
	private void Start()
	{
		AdManager.instance.OnAdShownOkEvent += AdShownOk;
		AdManager.instance.OnAdShownFailedEvent += AdShownFailed;
		this.problemWithAdsScreen.SetActive(false);
		this.usedAllAdsUpScreen.SetActive(false);
	}

	/// <summary>
	/// Clears any ad warning left from an earlier opening of the panel.
	/// </summary>
	private void OnEnable()
	{
		this.problemWithAdsScreen.SetActive(false);
		this.usedAllAdsUpScreen.SetActive(false);
	}
	
	/// <summary>
	/// Sets the CharManager flag before the FSM event, so the character select screen can read it
	/// when it opens.
	/// </summary>
	public void GoToCharSelect()
	{
		CharManager.instance.wantsToBugHintPug = true;
		
		Control.instance.gameflowFSM.SendEvent("GoToCharSelect");
	}
	
	/// <summary>
	/// Rows 1 to 3 always map to objective indices 0 to 2 of the active level.
	/// </summary>
	public void ShowHintSelectPanel()
	{
		txtLevelObjectiveTitle_01.text = LevelManager.instance.GetActiveLevel().GetLevelObjectiveName(0);
		txtLevelObjectiveTitle_02.text = LevelManager.instance.GetActiveLevel().GetLevelObjectiveName(1);
		txtLevelObjectiveTitle_03.text = LevelManager.instance.GetActiveLevel().GetLevelObjectiveName(2);
		
		txtLevelObjectiveDesc_01.text = LevelManager.instance.GetActiveLevel().GetLevelObjectiveDesc(0);
		txtLevelObjectiveDesc_02.text = LevelManager.instance.GetActiveLevel().GetLevelObjectiveDesc(1);
		txtLevelObjectiveDesc_03.text = LevelManager.instance.GetActiveLevel().GetLevelObjectiveDesc(2);
		
		// A completed objective gets a yellow star and an incomplete one a gray star.
		if(LevelManager.instance.GetActiveLevel().IsLevelGoalComplete(0))
			imgLevelObjectiveStar_01.color = Color.yellow;
		else	
			imgLevelObjectiveStar_01.color = Color.gray;
		
		if(LevelManager.instance.GetActiveLevel().IsLevelGoalComplete(1))
			imgLevelObjectiveStar_02.color = Color.yellow;
		else	
			imgLevelObjectiveStar_02.color = Color.gray;
			
		if(LevelManager.instance.GetActiveLevel().IsLevelGoalComplete(2))
			imgLevelObjectiveStar_03.color = Color.yellow;
		else	
			imgLevelObjectiveStar_03.color = Color.gray;
		
		// A completed goal needs no hint, so its button is hidden.
		hintBtn_01.gameObject.SetActive(!LevelManager.instance.GetActiveLevel().IsLevelGoalComplete(0));
		hintBtn_02.gameObject.SetActive(!LevelManager.instance.GetActiveLevel().IsLevelGoalComplete(1));
		hintBtn_03.gameObject.SetActive(!LevelManager.instance.GetActiveLevel().IsLevelGoalComplete(2));
		
		// These checks run after the completion checks, so an objective with no solution type
		// keeps its button hidden even if that goal is incomplete.
		if(LevelManager.instance.levelObjectiveSolutions[0].objective == LevelObjectiveType.None)
			hintBtn_01.gameObject.SetActive(false);
		if(LevelManager.instance.levelObjectiveSolutions[1].objective == LevelObjectiveType.None)
			hintBtn_02.gameObject.SetActive(false);
		if(LevelManager.instance.levelObjectiveSolutions[2].objective == LevelObjectiveType.None)
			hintBtn_03.gameObject.SetActive(false);
		
		hintSelectScreen.SetActive(true);
		
		// Once the free hint character is unlocked, the panel drops all video icons and the button
		// for getting that character.
		if(CharManager.instance.IsFreeHintCharUnlocked())
		{
			for(int i = 0; i < watchVideoImages.Count;i++)
				watchVideoImages[i].SetActive(false);

			this.getHintText.text = I2.Loc.ScriptLocalization.Get("SelectHint");
			this.getFreeHintPugBtn.SetActive(false);
		}
		else
		{
			for(int i = 0; i < watchVideoImages.Count;i++)
				watchVideoImages[i].SetActive(true);

			this.getHintText.text = I2.Loc.ScriptLocalization.Get("AdWatchText");
			this.getFreeHintPugBtn.SetActive(true);

			// The panel still opens when no ad can be shown, with an overlay: usedAllAdsUpScreen
			// if the ad system is active (ads exhausted), otherwise problemWithAdsScreen.
			if(!AdManager.instance.CanShowAd())
			{
				if(AdManager.instance.IsAdSystemActive())
					this.usedAllAdsUpScreen.SetActive(true);
				else
					this.problemWithAdsScreen.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// btnPressed is the objective index, 0 to 2, matching the rows filled in ShowHintSelectPanel.
	/// </summary>
	public void GetHint(int btnPressed)
	{
		hintObjectiveRequested = btnPressed;
		hintSelectScreen.SetActive(false);
		
		if(CharManager.instance.IsFreeHintCharUnlocked())
		{
			Control.instance.gameflowFSM.SendEvent("GoToStartPlayingGame");
			LevelManager.instance.EnableSolutionForLevelObjective(LevelManager.instance.GetActiveLevel().GetLevelGoal(hintObjectiveRequested));
			Control.instance.ReplayCurrentLevel();	
		}
		else
		{
			//If the solutuion for this particular level objective is already active, just replay the level instead of watching new video for same thing
			if(LevelManager.instance.HasSolutionBeenActivatedInCurrentLevel() && LevelManager.instance.GetActiveSolutionType() == LevelManager.instance.GetActiveLevel().GetLevelGoal(hintObjectiveRequested))
			{
				Control.instance.gameflowFSM.SendEvent("GoToStartPlayingGame");
				LevelManager.instance.EnableSolutionForLevelObjective(LevelManager.instance.GetActiveLevel().GetLevelGoal(hintObjectiveRequested));
				Control.instance.ReplayCurrentLevel();	
			}
			else
			{
				// The result comes back asynchronously through AdShownOk or AdShownFailed, which
				// use the hintObjectiveRequested value stored above.
				AdManager.instance.ShowRewardedAd(AdRequestReason.Solution);
			}	
		}
	}
	
	/// <summary>
	/// AdManager raises this for every ad that completes, so the reason filter keeps other ad
	/// requests from triggering a solution replay.
	/// </summary>
	public void AdShownOk(AdRequestReason reason)
	{
		if (reason != AdRequestReason.Solution)
		{
			return;
		}
		
		// Logs the aborted play as a level end only when gameplay is running.
		if(Control.instance.gameState == GameState.Playing)
		{
			TelemetryManager.instance.PostLevelEndEvent(LevelManager.instance.GetActiveLevelName(), TelemetryLevelEndReason.ReloadWithSolution, Control.instance.timeSpentPlayingCurrentLevel, LevelManager.instance.movesTakenOnCurrentLevelPlay, string.Empty);
		}
		
		Control.instance.gameflowFSM.SendEvent("AdFinishedOk");
		LevelManager.instance.EnableSolutionForLevelObjective(LevelManager.instance.GetActiveLevel().GetLevelGoal(hintObjectiveRequested));
		Control.instance.ReplayCurrentLevel();		
	}

	/// <summary>
	/// The FSM event lets the game flow leave the ad state without enabling any solution.
	/// </summary>
	public void AdShownFailed(AdRequestReason reason)
	{
		if (reason != AdRequestReason.Solution)
		{
			return;			
		}
		Control.instance.gameflowFSM.SendEvent("AdFailedToComplete");
	}
}
