/*
 * At each level start on a new level, finds the locked character closest to unlocking by
 * collectible and the one closest by three-star levels. It decides which hint messages qualify,
 * picks one at random and shows it in a panel. If none qualify, the panel shows the level number
 * instead. The panel is then hidden after one length of animClip.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;

public enum CarrotMsgType
{
	PointsToGet,
	Collectible,
	Star,
	PointsTooMany
}

public class CarrotHelper : MonoBehaviour {
	public int lowCollectibleValueThreshold;
	public int lowThreeStarValueThreshold;
	public int minPointsThreshold;

	public GameObject uiPannel;
	public AnimationClip animClip;
	public Text msgText;

	string lastActiveLevelName;
	bool canShowCollectibleMsg; //Not that this means the lowest collectilbe value threshold has been met. However that does not mean the player brought the required total number of them yet.
	bool canShownThreeStarMsg;
	bool canShowPointsTpGetMsg;
	bool canShowPointsTooManyMsg;

	/// <summary>
	/// Rebuilt from scratch on each level change that has at least one qualifying message.
	/// </summary>
	public List<CarrotMsgType> msgTypeWeCanShow = new List<CarrotMsgType>();

	CharacterObject charTheNeedsCollectible;
	CharacterObject charWithLowestCollectibleValue;

	CollectibleType lowestCollectible;
	CollectibleType[] collectibleTypeValues = (CollectibleType[])System.Enum.GetValues(typeof(CollectibleType));


	int lowestCollectibleValue = -1;
	
	
	/// <summary>
	/// 999 and -1 are sentinels: -1 in charWithLowestThreeStarValue means no three-star-unlock
	/// character is still locked.
	/// </summary>
	int lowestThreeStarValue = -1;
	int charWithLowestThreeStarValue = -1;

	public Text txtLevelObjectiveTitle_01;
	public Text txtLevelObjectiveTitle_02;
	public Text txtLevelObjectiveTitle_03;

	public Text txtLevelObjectiveDesc_01;
	public Text txtLevelObjectiveDesc_02;
	public Text txtLevelObjectiveDesc_03;

	public Image imgLevelObjectiveStar_01;
	public Image imgLevelObjectiveStar_02;
	public Image imgLevelObjectiveStar_03;

	void Start () {
		Control.instance.OnLevelStartedEvent += OnLevelStarted;
		uiPannel.SetActive (false);
	}

	/// <summary>
	/// Stores an index into CharManager.characters. Ties keep the first character because the
	/// comparison is strict: needs of 10, 6, 6 give index 1.
	/// </summary>
	void SetThreeStarPugNearestToUnlocking()
	{
		charWithLowestThreeStarValue = -1;
		lowestThreeStarValue = 999;

		for (int i = 0; i < CharManager.instance.characters.Count; i++) 
		{
			if (CharManager.instance.characters [i].IsUnlocked () == false && 
				CharManager.instance.characters[i].unlockCondition == CharUnlockCondition.LevelsWithThreeStars && 
				CharManager.instance.characters[i].numberOfThreeStarLevelsNeeded < lowestThreeStarValue) 
			{
				lowestThreeStarValue = CharManager.instance.characters[i].numberOfThreeStarLevelsNeeded;
				charWithLowestThreeStarValue = i;
			}
		}

	}

	/// <summary>
	/// Skips None and collectibles whose character is already awarded. It keeps the type with the
	/// fewest still needed. lowestCollectible stays None when nothing qualifies, and
	/// charWithLowestCollectibleValue is then not updated.
	/// </summary>
	void SetCollectibleNearestToUnlocking()
	{
		int valueNeededByChar = -1;

		lowestCollectible = CollectibleType.None;
		lowestCollectibleValue = 999;

		for (int i = 0; i < collectibleTypeValues.Length; i++) {
			if (collectibleTypeValues [i] != CollectibleType.None && PrizeManager.instance.HasCharBeenAwardedForCollectilbe (collectibleTypeValues [i]) == false) {
				charTheNeedsCollectible = CharManager.instance.GetCharUnlockedWithCollectilbe (collectibleTypeValues [i]);
				valueNeededByChar = PrizeManager.instance.CollectiblesNeededToMeetRequirements (charTheNeedsCollectible.collectilbeNeededToUnlock, charTheNeedsCollectible.numberOfCollectibleNeeded);
				if (valueNeededByChar < lowestCollectibleValue) {
					charWithLowestCollectibleValue = charTheNeedsCollectible;
					lowestCollectibleValue = valueNeededByChar;
					lowestCollectible = collectibleTypeValues [i];
				}
			}
		}
	}

	void SetMsgForType(CarrotMsgType type)
	{
		// Points msg
		if (type == CarrotMsgType.PointsToGet) {
			msgText.text = ScriptLocalization.Get ("PointsNeededToUnlock");
			// The value is the prize cost minus points held, e.g. 500 - 450 shows 50.
			msgText.text = msgText.text.Replace ("{[VALUE]}", (PrizeManager.instance.GetPrizeCost () - PickupManager.instance.GetTotalPoints ()).ToString ());
		}

		// Too Many Points msg
		if (type == CarrotMsgType.PointsTooMany) {
			msgText.text = ScriptLocalization.Get ("PointsTooMany");
		}

		// Collectible msg
		if (type == CarrotMsgType.Collectible) {
			// The singular text is used for type c001 whatever the count, and for any type when
			// exactly one is still needed.
			if (lowestCollectible == CollectibleType.c001) {
				msgText.text = ScriptLocalization.Get ("CollectToUnlockSingle");
			} else if (lowestCollectibleValue == 1) {
				msgText.text = ScriptLocalization.Get ("CollectToUnlockSingle");
			} else {
				msgText.text = ScriptLocalization.Get ("CollectToUnlockPlural");
			}
			msgText.text = msgText.text.Replace ("{[VALUE]}", lowestCollectibleValue.ToString ());
			msgText.text = msgText.text.Replace ("{[COLLECTIBLE_NAME]}", PrizeManager.instance.GetCollectibleName (lowestCollectible));
			msgText.text = msgText.text.Replace ("{[PUG_NAME]}", charWithLowestCollectibleValue.GetCharName());
		}

		// Stars msg
		if (type == CarrotMsgType.Star) {
			// The shown value is the levels still needed minus those already three-starred.
			// Needing 6 with 4 done shows 2 with the plural text; 1 or less uses the singular.
			if (lowestThreeStarValue - LevelManager.instance.LevelsWithThreeStars () <= 1) {
				msgText.text = ScriptLocalization.Get ("ThreeStarsToUnlockSingle");
			} else {
				msgText.text = ScriptLocalization.Get ("ThreeStarsToUnlockPlural");
			}
			msgText.text = msgText.text.Replace ("{[VALUE]}", (lowestThreeStarValue - LevelManager.instance.LevelsWithThreeStars ()).ToString ());
			msgText.text = msgText.text.Replace ("{[PUG_NAME]}", CharManager.instance.characters [charWithLowestThreeStarValue].GetCharName ());
		}
	}

	void OnLevelStarted()
	{
// Don't show on the tutorial page
		if (LevelPageHelper.GetCurrentLevelMenuPage () == 0)
		{
			return;
		}
		if (ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive ()) 
		{
			return;
		}
		
		// Work happens only when the level name differs from the last one seen, so replaying the
		// same level shows nothing.
		if (lastActiveLevelName != LevelManager.instance.GetActiveLevelName()) 
		{
			lastActiveLevelName = LevelManager.instance.GetActiveLevelName();
			SetCollectibleNearestToUnlocking();
			SetThreeStarPugNearestToUnlocking();
			canShowCollectibleMsg = lowestCollectible != CollectibleType.None && lowestCollectibleValue <= lowCollectibleValueThreshold;
			canShownThreeStarMsg = charWithLowestThreeStarValue != -1 && lowestThreeStarValue <= lowThreeStarValueThreshold;
			// Qualifies only when the shortfall is under minPointsThreshold and the prize is not
			// yet affordable. Cost 500, points 450, threshold 100 gives 50 < 100, so it qualifies.
			canShowPointsTpGetMsg = PrizeManager.instance.GetPrizeCost () - PickupManager.instance.GetTotalPoints () < minPointsThreshold && PrizeManager.instance.EnoughPointsToAwardPrize () == false;
			canShowPointsTooManyMsg = PrizeManager.instance.EnoughPointsToAwardPrize ();
			
			if (canShowCollectibleMsg || canShownThreeStarMsg || canShowPointsTpGetMsg || canShowPointsTooManyMsg) {
				msgTypeWeCanShow.Clear ();
				if (canShowCollectibleMsg) 
				
				{
					msgTypeWeCanShow.Add (CarrotMsgType.Collectible);
				}
				
				if (canShownThreeStarMsg) 
				{
					msgTypeWeCanShow.Add (CarrotMsgType.Star);
				}
				
				if (canShowPointsTpGetMsg)
				{
					msgTypeWeCanShow.Add (CarrotMsgType.PointsToGet);
				}
				
				if (canShowPointsTooManyMsg) 
				{
					msgTypeWeCanShow.Add (CarrotMsgType.PointsTooMany);
				}
				// The integer Range excludes its upper bound, so the index runs from 0 to Count -
				// 1. The list is non-empty because this branch needs at least one flag.
				SetMsgForType (msgTypeWeCanShow [UnityEngine.Random.Range (0, msgTypeWeCanShow.Count)]);
			} else {
				// The level index is zero-based, so index 4 is shown as Level 5.
				msgText.text = ScriptLocalization.Get("Level") + " " + (LevelManager.instance.GetIndexOfCurrentLevel() + 1);
			}
		
			uiPannel.SetActive (true);
			// Called right after showing, so the panel stays up for exactly one play of animClip.
			ClosePanel ();
		}
	}
	
	public void ClosePanel()
	{
		Invoke ("Disable", animClip.length);
	}
	
	void Disable(){
		uiPannel.SetActive (false);
	}
}
