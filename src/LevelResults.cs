/*
 * Fills the level results screen each time it is enabled: points the camera at the won level,
 * writes the three objective titles, descriptions and stars, and on a three-star result shows
 * random praise text. On three stars past level index 8, an extra coins button offers a rewarded
 * ad. AdManager's success event, filtered to the ExtraCoins reason, plays the coin effect, awards
 * the points, marks the prompt shown and hides the button after 1.75 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using I2.Loc;

public class LevelResults : MonoBehaviour 
{
	public Text txtLevelObjectiveTitle_01;
	public Text txtLevelObjectiveTitle_02;
	public Text txtLevelObjectiveTitle_03;

	public Text txtLevelObjectiveDesc_01;
	public Text txtLevelObjectiveDesc_02;
	public Text txtLevelObjectiveDesc_03;

	public Image imgLevelObjectiveStar_01;
	public Image imgLevelObjectiveStar_02;
	public Image imgLevelObjectiveStar_03;

	public GameObject noAdsPromt;
	public GameObject noAdsToShowPromt;

	public GameObject extraCoinsBtn;
	public Text extraCoinsBtnText;
	public GameObject coinRewardFX;

	public Text levelCompleteThreeStarsTxt;
	/// <summary>
	/// Must hold at least one localization key; one is picked at random for each three-star result.
	/// </summary>
	public List<string> goodJobTextIds = new List<string>();

	void Start()
	{
		AdManager.instance.OnAdShownOkEvent		+= AdShownOk;
		AdManager.instance.OnAdShownFailedEvent += AdShownFailed;
		// The bonus amount label is written once here, not on each enable.
		extraCoinsBtnText.text = "+" + PickupManager.instance.GetExtraCoinThreeStarLevelAmount() + "c";
	}

	void OnDisable()
	{
		noAdsPromt.SetActive(false);
		noAdsToShowPromt.SetActive(false);
	}

	void OnEnable()
	{
		CameraSmoothLookAt.instance.SetLevelWonCamera();

		UiMenuElements lastMenu = ActiveMenuManager.instance.GetLastMenuScreen();

		coinRewardFX.SetActive(false);
		noAdsPromt.SetActive(false);
		noAdsToShowPromt.SetActive(false);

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


		// Hidden by default, so a result below three stars or a level whose prompt was already
		// shown leaves it off.
		extraCoinsBtn.gameObject.SetActive(false);
		if ( LevelManager.instance.GetActiveLevel().GetLevelStars() == 3 )
		{
			// Qualifies from index 9 upward, and only until the prompt is marked shown for that
			// level.
			if ( LevelManager.instance.GetActiveLevel().HasDoubleCointPromtBeenShown() == false && LevelManager.instance.GetIndexOfCurrentLevel() > 8)
			{
				extraCoinsBtn.GetComponent<Button>().interactable = true;
				extraCoinsBtn.gameObject.SetActive(true);
			}

			// Random.Range with integers excludes the upper bound, so a list of 3 ids picks index
			// 0, 1 or 2.
			levelCompleteThreeStarsTxt.text = ScriptLocalization.Get(goodJobTextIds[Random.Range(0, goodJobTextIds.Count)]);
			levelCompleteThreeStarsTxt.enabled = true;
		}
		else
		{
			levelCompleteThreeStarsTxt.enabled = false;
		}
	}

	public void ShowAdForMoreCoins()
	{
		if ( LevelManager.instance.GetActiveLevel().HasDoubleCointPromtBeenShown() == false)
		{
			// When no ad can be shown, an active ad system gets the no-ads-to-show prompt and an
			// inactive one the no-ads prompt; both are cleared on enable and disable.
			if ( AdManager.instance.CanShowAd() == false )
			{
				if ( AdManager.instance.IsAdSystemActive() == true )
				{ 
					noAdsToShowPromt.SetActive(true);
				}
				else
				{
					noAdsPromt.SetActive(true);
				}
			}
			else
			{
				AdManager.instance.ShowRewardedAd(AdRequestReason.ExtraCoins);
			}
		}
	}

	public void AdShownOk(AdRequestReason reason)
	{
		if ( reason != AdRequestReason.ExtraCoins )
		{
			return;
		}
		
		coinRewardFX.SetActive(true);
		// Disabled at once so it can't request another ad while the effect plays before HideBtn
		// runs.
		extraCoinsBtn.GetComponent<Button>().interactable = false;
		
		Invoke("HideBtn", 1.75f);
		PickupManager.instance.AwardPointsForThreeStarLevelsAdWatch();
		LevelManager.instance.GetActiveLevel().SetDoubleCointPromtBeenShown();
	}
	
	void HideBtn()
	{
		extraCoinsBtn.gameObject.SetActive(false);
	}
	
	public void AdShownFailed(AdRequestReason reason)
	{
		if ( reason != AdRequestReason.ExtraCoins )
		{
			return;
		}
	}
}
