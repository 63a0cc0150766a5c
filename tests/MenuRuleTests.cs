/*
 * Boots the game, drives it with scripted input commands and asserts what follows: which panels
 * show, the state-machine state, the pug's cell, camera fields and the analytics events sent. A
 * test that needs saved progress seeds it with SaveBeforeBoot before calling Boot. Cells read as
 * strings such as "3,2", and an "up" on the first level moves the pug from "3,2" to "2,2".
 */
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The rules of the menus, hints, store and camera the jobs rest on.
/// </summary>
public class MenuRuleTests : GameTest
{
	[Fact]
	public void Menus_AnOpenMenuStopsPlay_AndFocusLossOpensNoPauseOverAMenu()
	{
		Boot();
		// Losing focus while the main menu is open leaves the pause panel hidden and the state on
		// "MainMenu".
		Play("focus false");
		Assert.False(Shown("PausePanel"));
		Assert.Equal("MainMenu", FsmState);

		// With the pause menu open the "up" is ignored, so the pug stays on "3,2". After resuming,
		// the same "up" moves it to "2,2".
		Play("click PlayButton", "click PauseButton", "up");
		Assert.Equal("3,2", Pug);
		Play("click ResumeButton", "up");
		Assert.Equal("2,2", Pug);
	}

	[Fact]
	public void Hints_TheFreeHintCharacterShowsASolutionWithoutAVideo_AndOnlyObjectivesWithASolutionOfferOne()
	{
		SaveBeforeBoot(SaveId.CharachterUnlocks, "Pug_019", true);
		Boot();
		StartLevel(3);
		Play("click HintButton");
		Assert.Equal(ScriptLocalization.Get("SelectHint"), TextOf("getHintText"));
		// Level 3 has a solution only for its first objective, so the second hint button stays
		// hidden.
		Assert.False(Shown("FreeHintPugButton"));
		Assert.False(Shown("Hint2Button"));

		Play("click Hint1Button");
		Assert.True(Shown("Solution_LevelComplete"));
		// No "AdShow" event means the solution was given without a video.
		Assert.DoesNotContain(Analytics.SentEvents, e => e.Key == "AdShow");
	}

	[Fact]
	public void Hints_AskingAgainForTheSolutionShowingReplaysWithoutAnotherVideo()
	{
		Boot();
		// Assert.Single checks that the second request sent no second "AdShow". The "up" played
		// while the solution shows leaves the pug on "3,2".
		Play("click PlayButton", "click HintButton", "click Hint1Button", "up", "click HintButton", "click Hint1Button");
		Assert.Single(Analytics.SentEvents, e => e.Key == "AdShow");
		Assert.Equal("3,2", Pug);
		Assert.True(Shown("Solution_LevelComplete"));
	}

	[Fact]
	public void Store_APurchaseApprovedByTheTestUnlocksTheCharacter_AndRestoreShowsOnMacOnly()
	{
		Boot();
		// The purchase made by the next click is approved.
		UnityPurchasing.ApproveNextPurchaseForTest();
		// Two NextCharButton clicks move from the first lineup slot to index 2, the slot checked
		// below.
		Play("click CharSelectButton", "click NextCharButton", "click NextCharButton", "click BuyCharButton");
		Assert.True(CharManager.instance.IsCharUnlocked(CharType.Pug_002));
		// The unlocked model that replaces the hidden one is set up like the rest of the lineup.
		Assert.False(CharManager.instance.characters[2].charGameObject.GetComponent<BounceObject>().enabled);
		Assert.False(CharManager.instance.characters[2].charGameObject.GetComponent<CameraObjectOfInterest>().enabled);
		Assert.True(Shown("SelectCharButton"));
		Assert.Contains(Analytics.SentEvents, e => e.Key == "Transaction");

		// Restore is asserted here only with the platform set to macOS.
		Application.platform = RuntimePlatform.OSXPlayer;
		Play("click CharSelectBackButton", "click SettingsButton", "click RestorePurchasesButton");
		Assert.True(Shown("IAP_Restore_Ok_Popup"));
	}

	[Fact]
	public void Camera_LineupAndWonViews_AndTheFilterOfTheCharacter()
	{
		SaveBeforeBoot(SaveId.CharachterUnlocks, "Pug_005", true);
		Boot();
		CameraSmoothLookAt camera = CameraSmoothLookAt.instance;
		Play("click CharSelectButton");
		// The lineup view uses the interpolating camera.
		Assert.True(camera.bBoringInterpolatingCamera);

		Play("click NextCharButton", "click NextCharButton", "click NextCharButton", "click SelectCharButton");
		Assert.False(camera.bBoringInterpolatingCamera);
		Assert.Equal(Colorful.Vintage.InstragramFilter._1977, camera.GetComponent<Colorful.VintageFast>().Filter);

		// Three "up" moves win the level. Once the prize panel closes, the camera targets the
		// level goal with the near offset.
		Play("up", "up", "up", "click PrizeCloseButton");
		Assert.Equal(LevelManager.instance.GetCurrrentLevelGoal(), camera.target);
		Assert.True(camera.UseTargetNearOffset);
	}

	[Fact]
	public void LevelStartMessage_OnlyPastTheFirstPage_AndGoneAfterAWhile()
	{
		// Nine completed levels fill the first page, so the level select opens on the second page,
		// and PageLeftButton is needed to reach level 9.
		CompleteLevelsBeforeBoot(1, "001", "002", "003", "004", "005", "006", "007", "008", "009");
		Boot();
		Play("click LevelSelectButton", "click PageLeftButton", "click Level9Button");
		Assert.Equal("009", LevelManager.instance.GetActiveLevelName());
		Assert.False(Shown("CarrotPanel"));

		// On the second page, Level1Button starts level "010".
		Play("focus false", "click PauseLevelSelectButton", "click Level1Button");
		Assert.Equal("010", LevelManager.instance.GetActiveLevelName());
		Assert.Equal(ScriptLocalization.Get("ThreeStarsToUnlockSingle").Replace("{[VALUE]}", "1").Replace("{[PUG_NAME]}", ScriptLocalization.Get("Pug_014_Name")), TextOf("CarrotPanel"));
		Play("wait 1");
		Assert.False(Shown("CarrotPanel"));
	}

	[Fact]
	public void FrameRate_ALowAverageIsReported()
	{
		Boot();
		Object.FindObjectOfType<FPSTracker>().lowFPS = 30;
		// With the threshold raised to 30, the average over the wait counts as low.
		Play("wait 16");
		Assert.Contains(Analytics.SentEvents, e => e.Key == "LowFps");
	}
}
