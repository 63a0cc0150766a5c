/*
 * Plays the game end to end through the host's typed commands, one job per test, and then checks
 * what a player would see: the flow machine's state, shown objects and their texts, the pug's
 * cell, and what the sound, analytics and game-services layers recorded. Save data written before
 * Boot stands for earlier play. A second Boot in the same test reads the same save folder, and
 * that is how each test checks that something was kept.
 */
using System.Linq;
using I2.Loc;
using Lean;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>
/// One test a job of the game, each played from the start as a player would.
/// </summary>
public class JobTests : GameTest
{
	/// <summary>
	/// True when some sent analytics event has the name and, if a key is given, a value under that
	/// key equal to value by object.Equals, so the boxed types must match too: an int 1 does not
	/// equal a long 1.
	/// </summary>
	static bool Sent(string eventName, string key = null, object value = null)
	{
		return Analytics.SentEvents.Any(e => e.Key == eventName && (key == null || Equals(e.Value[key], value)));
	}

	/// <summary>
	/// The second Boot reads the same save folder, so the notice panel's absence then shows that
	/// having seen it once was kept.
	/// </summary>
	[Fact]
	public void Boot_ShowsTheMainMenuAndItsNoticeOnce_AndLeavingItStartsTheLevel()
	{
		Boot();

		Assert.Equal("MainMenu", FsmState);
		Assert.Equal(GameState.Setup, Control.instance.gameState);
		Assert.Equal("42", TextOf("BuildNumber"));
		Assert.Equal(ScriptLocalization.Get("IAPWarningIOS"), TextOf("IAPNoticePanel"));
		Assert.Equal("English", LocalizationManager.CurrentLanguage);
		// Numeric event ids are recorded as decimal text, so this checks that the event with this
		// id was posted during boot.
		Assert.Contains("4293031125", AkSoundEngine.Posted);
		Assert.True(Sent("GameBooted"));

		// Play leaves the menu straight into a level, with the pug on its starting cell.
		Play("click PlayButton");
		Assert.Equal(GameState.Playing, Control.instance.gameState);
		Assert.Equal("3,2", Pug);

		Boot();
		Assert.True(Shown("MainMenuPanel"));
		Assert.False(Shown("IAPNoticePanel"));
	}

	[Fact]
	public void Moving_TakesOneTileAnInput_RefusesFencesAndHoles_AndCountsMovesAndCoins()
	{
		Boot();
		StartLevel(2);

		// Level 2 starts on 3,0, so the first right is refused and the pug stays put; of up, up
		// only the first moves it. From 2,0 three rights reach 2,3, and the counter reads 4:
		// refused inputs are not counted, and swipes step like the arrow commands.
		Play("right");
		Assert.Equal("3,0", Pug);
		Play("up", "up");
		Assert.Equal("2,0", Pug);
		Play("swipe right", "swipe right", "right");
		Assert.Equal("2,3", Pug);
		Assert.Equal(10, PickupManager.instance.GetTotalPoints());
		Assert.Equal("4", TextOf("MovesRoot"));
	}

	[Fact]
	public void Cops_MoveOnlyAfterThePug()
	{
		Boot();
		StartLevel(9);
		GameObject chaser = UnitManager.instance.GetAiUnit(0);
		Assert.Equal("3,4", game.CellOf(chaser));

		// A second of game time with no input leaves the cop where it was, so its moves follow the
		// pug's and not a timer.
		Play("wait 1");
		Assert.Equal("3,4", game.CellOf(chaser));

		Play("up");
		Assert.Equal("3,2", game.CellOf(chaser));
	}

	[Fact]
	public void Busted_ShowsTheBustedScreen_AndAfterThreeBustsTheHelpOffer()
	{
		Boot();
		StartLevel(9);

		// Two rights end the run as Busted; the camera switches to its near target offset and the
		// level-end analytics event carries the reason.
		Play("right", "right");
		Assert.Equal("BustedMenu", FsmState);
		Assert.True(CameraSmoothLookAt.instance.UseTargetNearOffset);
		Assert.True(Sent("LevelEnd", "reason", "Busted"));
		Assert.False(Shown("BustedHelpPanel"));

		// Counting busts, this line makes the second and third, yet the help panel stays hidden on
		// the busted screen; it appears only on the replay click that follows the third bust.
		Play("click BustedReplayButton", "right", "right", "click BustedReplayButton", "right", "right");
		Assert.False(Shown("BustedHelpPanel"));
		Play("click BustedReplayButton");
		Assert.True(Shown("BustedHelpPanel"));
	}

	[Fact]
	public void WinningALevel_SavesTheStarsEarned_AndShowsTheResults_OrThePrizeFirst()
	{
		Boot();
		// Right, up, up, up, left finishes level 001 in five moves for two stars; earned stars are
		// tinted yellow and missed ones gray.
		Play("click PlayButton", "right", "up", "up", "up", "left");

		Assert.Equal("LevelEndMenu", FsmState);
		Assert.Equal(2, LevelManager.instance.GetActiveLevel().GetLevelStars());
		Assert.Equal(Color.yellow, GameObject.Find("imgLevelObjectiveStar_02").GetComponent<Image>().color);
		Assert.Equal(Color.gray, GameObject.Find("imgLevelObjectiveStar_03").GetComponent<Image>().color);

		// The three-move route earns the third star, and this win passes through the prize screen
		// before the results.
		Play("click ResultsReplayButton", "up", "up", "up");
		Assert.Equal("WinPrizeThenLevelEnd", FsmState);
		Play("click PrizeCloseButton");
		Assert.Equal("LevelEndMenu", FsmState);

		// After a reboot the saved level shows 3 stars, the second run's result.
		Boot();
		Assert.Equal(3, LevelManager.instance.GetLevelData(0).GetLevelStars());
	}

	[Fact]
	public void NextLevelAndReplay_StartFromTheResults()
	{
		Boot();
		Play("click PlayButton", "right", "up", "up", "up", "left");

		// Replay restarts level 001 with the pug back on its start cell 3,2; finishing again and
		// taking Next loads 002, whose start is 3,0.
		Play("click ResultsReplayButton");
		Assert.Equal("001", LevelManager.instance.GetActiveLevelName());
		Assert.Equal(GameState.Playing, Control.instance.gameState);
		Assert.Equal("3,2", Pug);

		Play("right", "up", "up", "up", "left", "click NextLevelButton");
		Assert.Equal("002", LevelManager.instance.GetActiveLevelName());
		Assert.Equal(GameState.Playing, Control.instance.gameState);
		Assert.Equal("3,0", Pug);
	}

	[Fact]
	public void LevelSelect_PagesOfNine_LockTheNextPageUntilThisOneIsDone()
	{
		// Levels 001 to 008 done with three stars leave 009, the last of the first page of nine,
		// unplayed, so page two stays locked.
		CompleteLevelsBeforeBoot(3, "001", "002", "003", "004", "005", "006", "007", "008");
		Boot();
		Play("click LevelSelectButton");

		Assert.Equal("BEACH 1/2", TextOf("PageTitle"));
		// Stars are yellow when earned and clear on a level never finished.
		Assert.Equal(Color.yellow, GameObject.Find("Level1Button").transform.Find("Star_3").GetComponent<Image>().color);
		Assert.Equal(Color.clear, GameObject.Find("Level9Button").transform.Find("Star_1").GetComponent<Image>().color);
		Play("click PageRightButton");
		// Page two's first button is level 10; Level3Button is missing, so that page holds fewer
		// than three levels.
		Assert.Equal("10", TextOf("Level1Button"));
		Assert.False(Pressable("Level1Button"));
		Assert.False(Shown("Level3Button"));

		Play("click PageLeftButton", "click Level9Button");
		Assert.Equal("009", LevelManager.instance.GetActiveLevelName());
		// Finishing 009 shows the prize first, so it is closed before going to the level select,
		// which opens on page two with level 10 now pressable.
		Play("up", "up", "right", "up", "right", "right", "right", "click PrizeCloseButton", "click ResultsLevelSelectButton");
		Assert.Equal("BEACH 2/2", TextOf("PageTitle"));
		Assert.True(Pressable("Level1Button"));
		Assert.False(Shown("EndOfGamePopup"));
	}

	[Fact]
	public void CharacterSelect_ShowsTheLineup_PicksAnUnlockedOne_AndTheStoreRefusesToSell()
	{
		SaveBeforeBoot(SaveId.CharachterUnlocks, "Pug_003", true);
		Boot();
		Play("click CharSelectButton");

		Assert.Equal(ScriptLocalization.Get("Pug_001_Name"), TextOf("PugName"));
		Assert.Contains(ScriptLocalization.Get("Pug_001_Likes"), TextOf("PugDetails"));
		Assert.Equal(ScriptLocalization.Get("Pug_001_Bio"), TextOf("PugBio"));

		// Two Next clicks from Pug_001 land on Pug_002, and Prev then selects Pug_003, so the
		// lineup runs 001, 003, 002 here.
		Play("click NextCharButton", "click NextCharButton");
		Assert.Equal(ScriptLocalization.Get("Pug_002_Name"), TextOf("PugName"));
		Assert.Equal(ScriptLocalization.Get("PrizeText"), TextOf("PugRequirement"));
		// Buying the locked Pug_002 is declined; the second text of the failure panel gives the
		// reason.
		Play("click BuyCharButton");
		Assert.Equal("PaymentDeclined", GameObject.Find("IAP_Purchase_Failed").GetComponentsInChildren<Text>()[1].text);
		Assert.False(CharManager.instance.IsCharUnlocked(CharType.Pug_002));

		Play("click PrevCharButton", "click SelectCharButton");
		Assert.Equal(CharType.Pug_003, CharManager.instance.GetActiveChar().character);
		// Selecting a character starts play at once with that character's unit, and the choice is
		// saved for the next boot.
		Assert.Equal(GameState.Playing, Control.instance.gameState);
		Assert.Equal("Unit_Pug_003(Clone)", UnitManager.instance.GetPlayerUnit().name);

		Boot();
		Assert.Equal(CharType.Pug_003, CharManager.instance.GetActiveChar().character);
	}

	[Fact]
	public void PrizeBox_OpensForItsCost_ToACharacterToPlayOnWith_AndTheSelfie()
	{
		// With 120 saved coins, opening the box leaves 20, so it costs 100; with seed 1 it gives
		// Pug_003.
		SaveBeforeBoot(SaveId.GameData, "TotalPoints", 120);
		Boot(1);
		Play("click PrizeButton");
		Assert.Equal("GetPrize", FsmState);

		Play("click OpenBoxButton");
		Assert.Equal(20, PickupManager.instance.GetTotalPoints());
		Assert.True(CharManager.instance.IsCharUnlocked(CharType.Pug_003));
		Assert.Equal(ScriptLocalization.Get("Pug_003_Name"), TextOf("PrizeName"));

		Play("click SelfieButton");
		Assert.True(Shown("SelfieMenuPanel"));
		// Signed in from boot, the selfie sends its analytics event and reports the Selfie
		// achievement as complete, then the prize content is shown again.
		Play("click TakeSelfieButton");
		Assert.True(Sent("SelfieTaken"));
		Assert.Contains(("Selfie", 1.0), GameServices.ReportedProgress);
		Assert.True(Shown("PrizeContent"));

		// Playing with the new pug makes it the active character and leads to the level select.
		Play("click PlayWithNewCharButton");
		Assert.Equal(CharType.Pug_003, CharManager.instance.GetActiveChar().character);
		Assert.Equal("LevelSelectScreen", FsmState);
	}

	[Fact]
	public void Digging_ADoubleTapDigsTheSandpitForGood_MayGiveACollectible_AndCountsTowardAnAchievement()
	{
		// With 24 saved, the dig in this test is the 25th, which completes Dig25Sandpits.
		SaveBeforeBoot(SaveId.GameData, "digCount", 24);
		Boot(1);
		StartLevel(3);
		// After right and up, tap 1 does not finish a dig: no collectible panel yet.
		Play("right", "up", "tap 1");
		Assert.False(Shown("CollectiblePanel"));

		// A second double tap while the dig is under way starts no second dig.
		LeanTouch.RaiseFingerTap(new LeanFinger { TapCount = 2 });
		Play("tap 2");
		// The event id is counted with Assert.Single, so a second dig would fail here.
		Assert.Single(AkSoundEngine.Posted, id => id == "445985471");
		Assert.True(Shown("CollectiblePanel"));
		Assert.True(GameObject.Find("Sandpit_2_1").GetComponent<SandpitTile>().HasBeenDug());
		// The saved count rises from 24 to 25, and the collectible is c002, shown as 1 of 2.
		Assert.Equal(25, ES2.Load<int>(DataStore.GetBaseIdentifier(SaveId.GameData) + "digCount"));
		Assert.Contains(("Dig25Sandpits", 1.0), GameServices.ReportedProgress);
		Assert.Equal(1, PrizeManager.instance.TotalCollectiblesAwarded(CollectibleType.c002));
		Assert.Equal(PrizeManager.instance.GetCollectibleName(CollectibleType.c002), TextOf("CollectibleName"));
		Assert.Equal("1 / 2", TextOf("CollectibleCount"));

		// A dug pit stays dug: after the panel is closed, tap 2 opens no new collectible panel,
		// and after a reboot the pit is still dug.
		Play("click CollectibleOkButton", "tap 2");
		Assert.False(Shown("CollectiblePanel"));

		Boot();
		StartLevel(3);
		Assert.True(GameObject.Find("Sandpit_2_1").GetComponent<SandpitTile>().HasBeenDug());
	}

	[Fact]
	public void Hints_AVideoShowsTheObjectivesSolution_AndTheButtonHidesIt()
	{
		Boot();
		// In level 001, after one move, the hint panel lists the level-complete objective and
		// offers a video.
		Play("click PlayButton", "up", "click HintButton");
		Assert.Equal(ScriptLocalization.Get("ObjectiveLevelComplete"), TextOf("txtLevelObjectiveTitle_01"));
		Assert.Equal(ScriptLocalization.Get("AdWatchText"), TextOf("getHintText"));

		// Watching the first hint returns to the level's start state with the pug back on 3,2 and
		// the level-complete solution path shown until hidden.
		Play("click Hint1Button");
		Assert.Equal("StartPlayingGame", FsmState);
		Assert.Equal(LevelObjectiveType.LevelComplete, LevelManager.instance.GetActiveSolutionType());
		Assert.Equal("3,2", Pug);
		Assert.True(Shown("Solution_LevelComplete"));

		Play("click HideSolutionButton");
		Assert.False(Shown("Solution_LevelComplete"));
	}

	[Fact]
	public void ExtraCoins_AVideoOnAThreeStarResultPastTheFirstPageGivesThemOnce()
	{
		CompleteLevelsBeforeBoot(1, "001", "002", "003", "004", "005", "006", "007", "008", "009");
		SaveBeforeBoot(SaveId.CharachterUnlocks, "Pug_014", true);
		Boot();
		Play("click LevelSelectButton", "click Level1Button", "up", "up", "up");
		Assert.Equal("LevelEndMenu", FsmState);

		Play("click ExtraCoinsButton");
		// The video raises the total to 70 and its button goes away.
		Assert.Equal(20 + 50, PickupManager.instance.GetTotalPoints());
		Assert.False(Shown("ExtraCoinsButton"));

		// Winning the level again brings no new offer: the coins are given once for this level.
		Play("click ResultsReplayButton", "up", "up", "up");
		Assert.False(Shown("ExtraCoinsButton"));
		// The level's button in the level select wears the coin badge from then on.
		Play("click ResultsLevelSelectButton");
		Assert.True(GameObject.Find("Level1Button").transform.Find("Coin").gameObject.activeSelf);
		Assert.False(GameObject.Find("Level2Button").transform.Find("Coin").gameObject.activeSelf);
	}

	[Fact]
	public void DailyReward_GivesCoinsWhenReady_ThenCountsDown()
	{
		Boot();
		Assert.Equal("+25c", TextOf("DailyRewardButton"));

		// Claiming adds exactly 25 and starts a wait of more than 23 hours (82,800 seconds), shown
		// as readable time on the now disabled button; the wait survives a reboot.
		Play("click DailyRewardButton");
		Assert.Equal(25, PickupManager.instance.GetTotalPoints());
		Assert.False(Pressable("DailyRewardButton"));
		Assert.Equal(TimeRewardManager.instance.GetReadableTimeToNextReward(), TextOf("DailyRewardButton"));
		Assert.True(TimeRewardManager.instance.GetTimeToRewardInSeconds() > 23 * 3600);
		Assert.True(Shown("DailyRewardPopup"));

		Boot();
		Assert.False(Pressable("DailyRewardButton"));
	}

	[Fact]
	public void Language_TheChoiceTranslatesTheTexts_AndIsKeptForTheNextBoot()
	{
		Boot();
		// Settings is closed and reopened after choosing French, and the texts and the dropdown's
		// option names read then are in French.
		Play("click SettingsButton", "click FrenchButton", "click SettingsBackButton", "click SettingsButton");

		Assert.Equal("French", LocalizationManager.CurrentLanguage);
		Assert.Equal(LocalizationManager.GetTermTranslation("DataTrackingOn"), TextOf("DataTrackingButton"));
		Assert.Equal(new[] { "Anglais", "Français" }, GameObject.Find("LanguageDropdown").GetComponent<Dropdown>().options.Select(option => option.text));

		// The language is kept across a reboot and reaches screens opened later, such as the
		// level-select page title.
		Boot();
		Assert.Equal("French", LocalizationManager.CurrentLanguage);
		Play("click LevelSelectButton");
		Assert.StartsWith(LocalizationManager.GetTermTranslation("BEACH"), TextOf("PageTitle"));
	}

	[Fact]
	public void GameServices_SignInAndOutFromSettings_AndAchievementsOnlyWhileSignedIn()
	{
		SaveBeforeBoot(SaveId.GameData, "TotalPoints", 120);
		Boot(1);
		// Boot signs the player in without any click.
		Assert.True(AchievementsManager.instance.getIsSignedIn());
		Play("click SettingsButton", "click SignOutButton");
		Assert.False(AchievementsManager.instance.getIsSignedIn());
		Assert.False(Pressable("AchievementsButton"));

		// Every report is recorded, even one sent while signed out, so an empty list shows the
		// game sent none: the selfie still reaches analytics, but no achievement.
		Play("click SettingsBackButton", "click PrizeButton", "click OpenBoxButton", "click SelfieButton", "click TakeSelfieButton");
		Assert.True(Sent("SelfieTaken"));
		Assert.Empty(GameServices.ReportedProgress);

		// Signing back in enables the achievements button, and one click asks for the achievements
		// screen exactly once.
		Play("click PlayWithNewCharButton", "click LevelSelectBackButton", "click SettingsButton", "click SignInButton", "click AchievementsButton");
		Assert.True(AchievementsManager.instance.getIsSignedIn());
		Assert.Equal(1, GameServices.AchievementsUIShown);
	}

	[Fact]
	public void Settings_DataTrackingIsKept_AndLinksOpen()
	{
		Boot();
		Play("click SettingsButton");
		Assert.False(Shown("RestorePurchasesButton"));
		Assert.Equal(ScriptLocalization.Get("DataTrackingOn"), TextOf("DataTrackingButton"));

		// Turning tracking off flips the button's text, and the privacy policy button opens the
		// localized policy address.
		Play("click DataTrackingButton", "click PrivacyPolicyButton");
		Assert.Equal(ScriptLocalization.Get("DataTrackingOff"), TextOf("DataTrackingButton"));
		Assert.Equal(ScriptLocalization.Get("PrivacyPolicyUrl"), Application.lastOpenedURL);

		// With tracking off, a reboot and a level start record no analytics at all, so the setting
		// was saved.
		Boot();
		Play("click PlayButton");
		Assert.Empty(Analytics.SentEvents);
	}

	[Fact]
	public void Pause_TheButtonAndLosingFocusBringThePauseMenu()
	{
		Boot();
		Play("click PlayButton", "click PauseButton");
		Assert.Equal("PauseMenuScreen", FsmState);

		// Resume returns to play and the first move then removes the pause button; losing focus
		// brings the pause panel without any click.
		Play("click ResumeButton", "up");
		Assert.Equal(GameState.Playing, Control.instance.gameState);
		Assert.False(Shown("PausePanel"));
		// The button is there until the first move.
		Assert.False(Shown("PauseButton"));

		Play("focus false");
		Assert.True(Shown("PausePanel"));
	}

	[Fact]
	public void InLevelHelp_TheControlsHandTheDigHintAndAHintTileShowOnce()
	{
		Boot();
		// The control hand shows in level 001 until the first move.
		Play("click PlayButton");
		Assert.True(Shown("Hand"));
		Play("up");
		Assert.False(Shown("Hand"));

		Boot();
		StartLevel(3);
		Play("right");
		Assert.False(Shown("DigHint"));
		Play("up");
		Assert.True(Shown("DigHint"));

		Boot();
		StartLevel(2);
		// The hint in level 2 appears on the first move; after it is closed, stepping off and back
		// on does not show it again.
		Play("up");
		Assert.Equal(ScriptLocalization.Get("Hint001"), TextOf("HelpHintanel"));
		Play("click HelpHintanelCloseButton", "down", "up");
		Assert.False(Shown("HelpHintanel"));
	}

	[Fact]
	public void Camera_FarUntilTheFirstMove_ThenFollowsThePug_WithTheCharactersFilter()
	{
		Boot();
		Play("click PlayButton");
		CameraSmoothLookAt camera = CameraSmoothLookAt.instance;
		// Before any move the camera is forced to its far offset, follows the player's unit, and
		// uses the Willow filter for the starting character.
		Assert.True(camera.forceFarCameraOffset);
		Assert.Equal(UnitManager.instance.GetPlayerUnit().transform, camera.target);
		Assert.Equal(Colorful.Vintage.InstragramFilter.Willow, camera.GetComponent<Colorful.VintageFast>().Filter);

		Play("up");
		Assert.False(camera.forceFarCameraOffset);
		// After the first move the far offset is dropped and the camera settles within 1 unit of
		// its usual offset from the pug.
		Vector3 offset = camera.transform.position - camera.target.position;
		Assert.True(Vector3.Distance(offset, camera.targetPositionOffset) < 1f);
		// Only the pug is of interest here, so the camera looks at it.
		Assert.True(Vector3.Distance(camera.averageObjectOfInterestLocation, camera.target.position) < 0.01f);

		// The goal tile holds two placed pugs; one second of play changes the first one's height,
		// and five seconds later the player's animator is back in Idle.
		Transform goal = LevelManager.instance.GetCurrrentLevelGoal();
		Assert.Equal(2, goal.GetComponent<GoalTilePugPlacer>().pugs.Count);
		float height = goal.GetComponent<GoalTilePugPlacer>().pugs[0].transform.position.y;
		Play("wait 1");
		Assert.NotEqual(height, goal.GetComponent<GoalTilePugPlacer>().pugs[0].transform.position.y);
		Play("wait 5");
		Assert.Equal("Idle", UnitManager.instance.GetPlayerUnitLogic().animator.CurrentState);

		// A cop near the pug draws the camera's look toward it.
		Boot();
		StartLevel(9);
		Play("up");
		// Level 9's cop pulls the averaged look point more than 0.1 below the pug in z.
		Assert.True(CameraSmoothLookAt.instance.averageObjectOfInterestLocation.z < UnitManager.instance.GetPlayerUnit().transform.position.z - 0.1f);
	}
}
