/*
 * Builds the menu scene's interface under one "UI" root, which holds a Canvas and a PlayMakerFSM
 * whose states each show a panel. BuildMenu creates the panels in an order that lets later ones
 * use components made earlier, such as the hint select's AdHelper and the settings'
 * ButtonControllerScript. It then registers the panels as states and wires the "GoTo..." events as
 * transitions. Each button runs its actions in the order given, so a script's method runs before
 * the event that changes screen. BuildMenu sets fsm and ui at its start; Panel reads ui when
 * called and Send reads fsm at click time.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using I2.Loc;

/// <summary>
/// The "Menu" scene: the UI root with its menu state machine and one panel per screen. Buttons
/// call what a scene would wire to them: the scripts' public methods and the state machine's
/// events.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Set by BuildMenu. Every Send closure and ClosePrize go through this machine.
	/// </summary>
	static PlayMakerFSM fsm;
	static Transform ui;

	/// <summary>
	/// The fsm field is read when the button is clicked, not when the action is made.
	/// </summary>
	static UnityAction Send(string fsmEvent)
	{
		return () => fsm.SendEvent(fsmEvent);
	}

	/// <summary>
	/// Panels start inactive under ui, and the tracker carries the panel's UiMenuElements value.
	/// StoreLastScreen is set for the main menu, pause, busted, results and collectible panels.
	/// </summary>
	static GameObject Panel(string name, UiMenuElements element, bool storeLastScreen)
	{
		GameObject panel = Build.Obj(name, ui, false);
		UiElementTracker tracker = panel.AddComponent<UiElementTracker>();
		tracker.element = element;
		tracker.StoreLastScreen = storeLastScreen;
		return panel;
	}

	/// <summary>
	/// The replay, level select and character select buttons of the pause, busted and results
	/// screens.
	/// </summary>
	static void ReplayAndMenuButtons(GameObject panel, string prefix)
	{
		// Each of the pause, busted and results panels gets its own ReplayLevelHelper, whose
		// OnReplayLevel runs before the switch to play.
		ReplayLevelHelper replay = panel.AddComponent<ReplayLevelHelper>();
		Build.Btn(panel.transform, prefix + "ReplayButton", replay.OnReplayLevel, Send("GoToStartPlayingGame"));
		Build.Btn(panel.transform, prefix + "LevelSelectButton", Send("GoToLevelSelect"));
		Build.Btn(panel.transform, prefix + "CharSelectButton", Send("GoToCharSelect"));
	}

	static void PointsCounter(Transform parent, params UiMenuElements[] okToShowOn)
	{
		UiPointsCounter counter = Build.Add<UiPointsCounter>("PointsCounter", parent);
		counter.uiElementRoot = Build.Obj("PointsRoot", counter.transform);
		counter.scoreTextElement = Build.Label(counter.uiElementRoot.transform, "Points");
		counter.anim = counter.gameObject.AddComponent<Animator>();
		counter.menusOkToShowOn.AddRange(okToShowOn);
	}

	static void BuildMenu()
	{
		// The name "UI" is what GameHost.Show uses to tell interface texts and buttons from the
		// rest of the scene.
		GameObject root = Build.Obj("UI");
		ui = root.transform;
		root.AddComponent<Canvas>();
		fsm = root.AddComponent<PlayMakerFSM>();
		root.AddComponent<RegisterGlobalParameters>();

		// Each IAP popup sits under a holder object of the same name and starts hidden. Its first
		// line is its name with underscores turned to spaces, so "IAP_Restore_Ok" reads "IAP
		// Restore Ok".
		foreach (string popup in new[] { "IAP_Purchase_Failed", "IAP_Restore_Ok", "IAP_Restore_Fail" })
		{
			Build.Popup(Build.Obj(popup, ui).transform, popup + "_Popup", popup.Replace('_', ' '), string.Empty);
		}
		Build.Popup(ui, "HelpHintanel", string.Empty);

		// The hint select panel is built first because the busted help button and the in-game hint
		// button need its AdHelper.
		GameObject hintSelect = BuildHintSelect();
		AdHelper adHelper = hintSelect.GetComponent<AdHelper>();
		ApplicationPaused paused = root.AddComponent<ApplicationPaused>();
		// The pause panel is built before the in-game panel, so ApplicationPaused holds it by the
		// time the pause button is wired to call ApplicationPaused.
		GameObject pause = BuildPause();
		paused.pauseMenu = pause;

		BustedHelp bustedHelp = root.AddComponent<BustedHelp>();
		bustedHelp.uiHelpPannel = Build.Popup(ui, "BustedHelpPanel", "Stuck? A hint shows the way.");
		// This closes the help popup, switches to HintSelect and then lets the AdHelper show the
		// hint panel, in that order.
		Build.Btn(bustedHelp.uiHelpPannel.transform, "BustedHelpHintButton", () => bustedHelp.uiHelpPannel.SetActive(false), Send("GoToHintSelect"), adHelper.ShowHintSelectPanel);

		CarrotHelper carrot = root.AddComponent<CarrotHelper>();
		carrot.uiPannel = Build.Obj("CarrotPanel", ui, false);
		carrot.msgText = Build.Label(carrot.uiPannel.transform, "CarrotMessage");
		carrot.animClip = Build.Clip(3f);
		carrot.lowCollectibleValueThreshold = 2;
		carrot.lowThreeStarValueThreshold = 3;
		carrot.minPointsThreshold = 50;
		// Fill runs after the explicit fields, so only public object fields still empty get
		// placeholder children under the carrot panel.
		Build.Fill(carrot, carrot.uiPannel.transform);

		LevelGoalsPopup goals = root.AddComponent<LevelGoalsPopup>();
		goals.uiPannel = Build.Popup(ui, "GoalsPopup");

		GameObject inGame = BuildInGame(paused, adHelper, goals);
		// Fill waits until BuildInGame has set the goals popup's btnGroup; run earlier, it would
		// make a second object for that field.
		Build.Fill(goals, goals.uiPannel.transform);

		GameObject busted = BuildBusted();
		root.AddComponent<ShowPanels>().bustedPanel = busted;
		GameObject settings = BuildSettings();
		// The settings panel is built before the main menu because the main menu's settings button
		// also calls this panel's ButtonControllerScript.determineButton.
		GameObject mainMenu = BuildMainMenu(settings.GetComponent<ButtonControllerScript>());
		GameObject levelSelect = BuildLevelSelect();
		GameObject charSelect = BuildCharSelect();
		GameObject results = BuildLevelResults();
		GameObject prize = BuildPrize();
		BuildCollectible(root);

		// Each state names the panel it shows. WinPrizeThenLevelEnd and GetPrize share the prize
		// panel, so ClosePrize tells them apart by the active state name.
		fsm.AddState("MainMenu", mainMenu);
		fsm.AddState("StartPlayingGame", inGame);
		fsm.AddState("LevelSelectScreen", levelSelect);
		fsm.AddState("CharSelect", charSelect);
		fsm.AddState("LevelEndMenu", results);
		fsm.AddState("BustedMenu", busted);
		fsm.AddState("WinPrizeThenLevelEnd", prize);
		fsm.AddState("GetPrize", prize);
		fsm.AddState("PauseMenuScreen", pause);
		fsm.AddState("HintSelect", hintSelect);
		fsm.AddState("Settings", settings);
		// The machine starts in MainMenu, and the main menu panel is switched on directly at the
		// end of this method to match.
		fsm.StartState = "MainMenu";

		// Global transitions work from any state; both ad outcomes lead back to play.
		fsm.AddGlobalTransition("GoToMainMenu", "MainMenu");
		fsm.AddGlobalTransition("GoToStartPlayingGame", "StartPlayingGame");
		fsm.AddGlobalTransition("GoToLevelSelect", "LevelSelectScreen");
		fsm.AddGlobalTransition("GoToCharSelect", "CharSelect");
		fsm.AddGlobalTransition("GoToLevelEndMenu", "LevelEndMenu");
		fsm.AddGlobalTransition("GoToBustedMenu", "BustedMenu");
		fsm.AddGlobalTransition("GoToWinPrizeThenLevelEnd", "WinPrizeThenLevelEnd");
		fsm.AddGlobalTransition("GoToPauseMenu", "PauseMenuScreen");
		fsm.AddGlobalTransition("GoToHintSelect", "HintSelect");
		fsm.AddGlobalTransition("GoToSettings", "Settings");
		fsm.AddGlobalTransition("AdFinishedOk", "StartPlayingGame");
		fsm.AddGlobalTransition("AdFailedToComplete", "StartPlayingGame");
		// The prize screen is reached from the menus and from play; after a win it stays the
		// level-end prize screen, whose close leads on to the results (ClosePrize).
		foreach (string from in new[] { "MainMenu", "StartPlayingGame", "LevelSelectScreen", "LevelEndMenu" })
		{
			// Only these four states have a GoToGetPrize transition.
			fsm.AddTransition(from, "GoToGetPrize", "GetPrize");
		}
		// FINISHED is wired only from WinPrizeThenLevelEnd, and ClosePrize sends it to reach the
		// results.
		fsm.AddTransition("WinPrizeThenLevelEnd", "FINISHED", "LevelEndMenu");

		mainMenu.SetActive(true);
	}

	/// <summary>
	/// Closing the prize screen: after a win it leads on to the results; otherwise it goes where
	/// WinPrizeHelper.UnlockedCoinPrzie sends a coin prize, back to play when opened from play.
	/// </summary>
	static void ClosePrize()
	{
		// The last menu screen is read before the state changes below.
		UiMenuElements last = ActiveMenuManager.instance.GetLastMenuScreen();
		if (fsm.ActiveStateName == "WinPrizeThenLevelEnd")
		{
			fsm.SendEvent("FINISHED");
		}
		else if (last == UiMenuElements.Gameplay || last == UiMenuElements.MenuPause || last == UiMenuElements.MenuCollectible)
		{
			fsm.SetState("StartPlayingGame");
			CameraSmoothLookAt.instance.EnableDynamicCamera();
		}
		else
		{
			fsm.SetState("LevelSelectScreen");
		}
	}

	static GameObject BuildMainMenu(ButtonControllerScript gameServices)
	{
		GameObject panel = Panel("MainMenuPanel", UiMenuElements.MenuMain, true);
		Transform t = panel.transform;
		MainMenuHelper helper = panel.AddComponent<MainMenuHelper>();
		// The notice popup starts hidden, so the search includes inactive objects. Its first Text
		// is the popup's Line1, made before the close button's caption.
		helper.iapHintPanel = Build.Popup(t, "IAPNoticePanel", string.Empty);
		helper.iapHintPanelText = helper.iapHintPanel.GetComponentInChildren<Text>(true);
		panel.AddComponent<BuildNumberHelper>().buildNumberText = Build.Label(t, "BuildNumber");

		// Play replays the current level first, then switches to the play state.
		Build.Btn(t, "PlayButton", () => Control.instance.ReplayCurrentLevel(), Send("GoToStartPlayingGame"));
		Build.Btn(t, "LevelSelectButton", Send("GoToLevelSelect"));
		Build.Btn(t, "CharSelectButton", Send("GoToCharSelect"));
		Build.Btn(t, "SettingsButton", Send("GoToSettings"), gameServices.determineButton);

		// The button is made with no actions, so the helper's OnClick can be added first and
		// GoToGetPrize after it.
		Button prizeButton = Build.Btn(t, "PrizeButton");
		GetPrizeButtonHelper prizeHelper = prizeButton.gameObject.AddComponent<GetPrizeButtonHelper>();
		prizeHelper.thisButn = prizeButton;
		prizeHelper.btnText = prizeButton.GetComponentInChildren<Text>(true);
		// This is the Animator that Build.Btn added to the button.
		prizeHelper.anim = prizeButton.animator;
		prizeHelper.animOverride = "Pulse";
		prizeHelper.canGetPrizeStringMsg = "GetPrizeText";
		prizeHelper.notEnoughCoinsMsgKey = "NotEnoughCoinsText";
		prizeButton.onClick.AddListener(prizeHelper.OnClick);
		prizeButton.onClick.AddListener(Send("GoToGetPrize"));

		Button rewardButton = Build.Btn(t, "DailyRewardButton");
		// The reward button follows the prize button's pattern: the helper sits on the button, and
		// its OnClick is the button's only action.
		DailyRewardHelper reward = rewardButton.gameObject.AddComponent<DailyRewardHelper>();
		reward.btn = rewardButton;
		reward.btnText = rewardButton.GetComponentInChildren<Text>(true);
		reward.coinRewardFX = Build.Obj("CoinRewardFX", rewardButton.transform);
		reward.askPopUp = Build.Popup(t, "DailyRewardPopup", "Come back tomorrow for more coins!");
		rewardButton.onClick.AddListener(reward.OnClick);

		// This counter is listed to show on the main menu only.
		PointsCounter(t, UiMenuElements.MenuMain);
		return panel;
	}

	static GameObject BuildInGame(ApplicationPaused paused, AdHelper adHelper, LevelGoalsPopup goals)
	{
		GameObject panel = Panel("InGamePanel", UiMenuElements.Gameplay, false);
		Transform t = panel.transform;

		UiMovesCounter moves = Build.Add<UiMovesCounter>("MovesCounter", t);
		moves.uiElementRoot = Build.Obj("MovesRoot", moves.transform);
		moves.textElement = Build.Label(moves.uiElementRoot.transform, "Moves");
		// The in-game counter gets no menus in its menusOkToShowOn list.
		PointsCounter(t);

		InGameHintBtnHelper solutionToggle = Build.Add<InGameHintBtnHelper>("SolutionToggle", t);
		solutionToggle.hintToggleGroup = Build.Obj("SolutionToggleGroup", solutionToggle.transform);
		solutionToggle.hintToggleBtn = Build.Btn(solutionToggle.hintToggleGroup.transform, "HideSolutionButton", solutionToggle.OnClick);

		InGamePauseBtnHelper pause = Build.Add<InGamePauseBtnHelper>("Pause", t);
		pause.pauseBtnGroup = Build.Obj("PauseButtonGroup", pause.transform);
		// Pausing goes through ApplicationPaused.CheckIfCanShowPauseScreen rather than straight to
		// a state event.
		Build.Btn(pause.pauseBtnGroup.transform, "PauseButton", paused.CheckIfCanShowPauseScreen);

		InGameWinPrizeHelper prize = Build.Add<InGameWinPrizeHelper>("InGamePrize", t);
		prize.btnGroup = Build.Obj("InGamePrizeGroup", prize.transform);
		// The helper runs before GoToGetPrize is sent; StartPlayingGame is one of the four states
		// that accept that event.
		Build.Btn(prize.btnGroup.transform, "InGamePrizeButton", prize.OnWinPrizeButtonPressed, Send("GoToGetPrize"));

		goals.btnGroup = Build.Obj("GoalsButtonGroup", t);
		// The goals button refreshes the popup's contents before showing it.
		Build.Btn(goals.btnGroup.transform, "GoalsButton", goals.UpdatePopup, () => goals.uiPannel.SetActive(true));
		Build.Btn(t, "HintButton", Send("GoToHintSelect"), adHelper.ShowHintSelectPanel);

		// Add makes the ControlsHelp object, and Find gets it back by name so the hand label can
		// be placed under it.
		Build.Add<ControlsUiHelper>("ControlsHelp", t).handImage = Build.Label(t.Find("ControlsHelp"), "Hand", "Swipe or use the arrows to move").gameObject;
		DigUiHelp dig = Build.Add<DigUiHelp>("DigHelp", t);
		dig.root = Build.Label(dig.transform, "DigHint", "Double tap to dig").gameObject;
		dig.firstLevelWithSandpit = 2;
		return panel;
	}

	static GameObject BuildHintSelect()
	{
		GameObject panel = Panel("HintSelectPanel", UiMenuElements.MenuHintSelect, false);
		Transform t = panel.transform;
		// The AdHelper lives on the hint panel and gets the panel itself as hintSelectScreen;
		// BuildMenu takes this component for other buttons.
		AdHelper adHelper = panel.AddComponent<AdHelper>();
		adHelper.hintSelectScreen = panel;
		// The three hint buttons pass indices 0, 1 and 2 to GetHint.
		adHelper.hintBtn_01 = Build.Btn(t, "Hint1Button", () => adHelper.GetHint(0));
		adHelper.hintBtn_02 = Build.Btn(t, "Hint2Button", () => adHelper.GetHint(1));
		adHelper.hintBtn_03 = Build.Btn(t, "Hint3Button", () => adHelper.GetHint(2));
		foreach (Button hintButton in new[] { adHelper.hintBtn_01, adHelper.hintBtn_02, adHelper.hintBtn_03 })
		{
			// Each hint button gets its own WatchVideo image, and these are added to
			// watchVideoImages in button order.
			adHelper.watchVideoImages.Add(Build.Add<Image>("WatchVideo", hintButton.transform).gameObject);
		}
		adHelper.getFreeHintPugBtn = Build.Btn(t, "FreeHintPugButton", adHelper.GoToCharSelect).gameObject;
		adHelper.problemWithAdsScreen = Build.Popup(t, "AdsProblemPopup", "Videos are not available right now.");
		adHelper.usedAllAdsUpScreen = Build.Popup(t, "NoMoreAdsPopup", "No more videos for now.");
		// Fill runs after the explicit fields, so only fields left empty get children under the
		// hint panel.
		Build.Fill(adHelper);
		// Closing the hint screen returns to play.
		Build.Btn(t, "HintCloseButton", Send("GoToStartPlayingGame"));
		return panel;
	}

	static GameObject BuildPause()
	{
		GameObject panel = Panel("PausePanel", UiMenuElements.MenuPause, true);
		Transform t = panel.transform;
		panel.AddComponent<Pause>();
		Build.Btn(t, "ResumeButton", Send("GoToStartPlayingGame"));
		ReplayAndMenuButtons(panel, "Pause");
		return panel;
	}

	static GameObject BuildBusted()
	{
		GameObject panel = Panel("BustedPanel", UiMenuElements.MenuBusted, true);
		Transform t = panel.transform;
		Build.Label(t, "BustedTitle", "Busted!");
		ReplayAndMenuButtons(panel, "Busted");
		return panel;
	}

	static GameObject BuildSettings()
	{
		// The settings panel is tracked as the MenuCredits element.
		GameObject panel = Panel("SettingsPanel", UiMenuElements.MenuCredits, false);
		Transform t = panel.transform;

		CreditsHelper credits = panel.AddComponent<CreditsHelper>();
		credits.restoreBtn = Build.Btn(t, "RestorePurchasesButton");
		credits.dataTrackingBtn = Build.Btn(t, "DataTrackingButton", credits.ToggleDataTracking);
		credits.dataTrackingBtnTxt = credits.dataTrackingBtn.GetComponentInChildren<Text>(true);

		ButtonControllerScript services = panel.AddComponent<ButtonControllerScript>();
		services.GameServicesButton = Build.Obj("GameServices", t);
		// Signing in or out runs the service call first and determineButton after it.
		services.signInButton = Build.Btn(services.GameServicesButton.transform, "SignInButton", services.SignIn, services.determineButton).gameObject;
		services.signOutButton = Build.Btn(services.GameServicesButton.transform, "SignOutButton", services.SignOut, services.determineButton).gameObject;
		services.AchievementsButton = Build.Obj("Achievements", t);
		ShowAchievements achievements = services.AchievementsButton.AddComponent<ShowAchievements>();
		services.achievementButton = Build.Btn(services.AchievementsButton.transform, "AchievementsButton", achievements.showTheAchievementUi);
		services.statusText = Build.Label(t, "GameServicesStatus");
		services.descriptionText = Build.Label(t, "GameServicesDescription");

		foreach (string language in new[] { "English", "French" })
		{
			Button languageButton = Build.Btn(t, language + "Button");
			SetLanguage setLanguage = languageButton.gameObject.AddComponent<SetLanguage>();
			// Each language button's SetLanguage holds the language name it applies on click.
			setLanguage._Language = language;
			languageButton.onClick.AddListener(setLanguage.ApplyLanguage);
		}
		GameObject dropdownObject = Build.Obj("LanguageDropdown", t);
		Dropdown dropdown = dropdownObject.AddComponent<Dropdown>();
		// This Caption has no Button above it, so GameHost.Show still lists its text.
		dropdown.captionText = Build.Label(dropdownObject.transform, "Caption");
		LocalizeDropdown localizeDropdown = dropdownObject.AddComponent<LocalizeDropdown>();
		localizeDropdown._Terms.Add("LanguageEnglish");
		localizeDropdown._Terms.Add("LanguageFrench");

		Button privacyButton = Build.Btn(t, "PrivacyPolicyButton");
		OpenUrl openUrl = privacyButton.gameObject.AddComponent<OpenUrl>();
		openUrl.urlKey = "PrivacyPolicyUrl";
		privacyButton.onClick.AddListener(openUrl.OpenTheUrl);

		Build.Btn(t, "SettingsBackButton", Send("GoToMainMenu"));
		return panel;
	}

	static GameObject BuildLevelSelect()
	{
		GameObject panel = Panel("LevelSelectionPanel", UiMenuElements.MenuLevelSelect, false);
		Transform t = panel.transform;
		LevelSelectCreator creator = panel.AddComponent<LevelSelectCreator>();
		// There is one button per item on a level page, and coinImages is sized to match.
		creator.levelSelectButtons = new Button[LevelPageHelper.GetItemsPerPage()];
		creator.coinImages = new Image[creator.levelSelectButtons.Length];
		for (int i = 0; i < creator.levelSelectButtons.Length; i++)
		{
			// Buttons are named Level1Button, Level2Button and so on. Each holds three Star_
			// images and a Coin image, which ButtonView reads to report stars and the coin badge.
			Button button = Build.Btn(t, "Level" + (i + 1) + "Button");
			button.gameObject.AddComponent<Outline>();
			for (int star = 1; star <= 3; star++)
			{
				Build.Add<Image>("Star_" + star, button.transform);
			}
			Build.Add<Image>("Coin", button.transform);
			creator.levelSelectButtons[i] = button;
		}
		creator.pageLeftButton = Build.Btn(t, "PageLeftButton", creator.LeftButtonPressed);
		creator.pageRightButton = Build.Btn(t, "PageRightButton", creator.RightButtonPressed);
		creator.levelsLeftGroup = Build.Obj("LevelsLeft", t);
		creator.levelsLeftTxt = Build.Label(creator.levelsLeftGroup.transform, "LevelsLeftText");
		creator.beachTxt = Build.Label(t, "PageTitle");
		creator.endOfGamePopup = Build.Popup(t, "EndOfGamePopup", "Every level is done. Well played!");
		creator.levelEnabledColour = Color.white;
		creator.levelCurrentColour = Color.white;
		creator.levelLockedColour = Color.gray;
		creator.levelCompletedColour = Color.yellow;
		creator.levelNextCompletedColour = Color.green;
		// starOn is the colour ButtonView compares against when counting lit stars.
		creator.starOn = Color.yellow;
		creator.starOff = Color.gray;
		creator.starHidden = Color.clear;
		creator.coinOn = Color.yellow;
		creator.coinOff = Color.gray;
		Build.Btn(t, "LevelSelectBackButton", Send("GoToMainMenu"));
		return panel;
	}

	static GameObject BuildCharSelect()
	{
		GameObject panel = Panel("CharSelectPanel", UiMenuElements.MenuCharSelect, false);
		Transform t = panel.transform;
		SimpleScrollSnap scrollSnap = panel.AddComponent<SimpleScrollSnap>();
		// itemCount comes from characters, so the characters must exist before this panel is
		// built.
		scrollSnap.itemCount = characters.Count;
		CharSelectCreator creator = panel.AddComponent<CharSelectCreator>();
		creator.scrollSnap = scrollSnap;
		// Picking a character runs PickedNewChar, then NewCharachterChosen, then switches to play.
		creator.selectCharBtn = Build.Btn(t, "SelectCharButton", creator.PickedNewChar, creator.NewCharachterChosen, Send("GoToStartPlayingGame"));
		creator.buyCharBtn = Build.Btn(t, "BuyCharButton", creator.PurchaseCurrentSelectedChar);
		creator.buyCharText = creator.buyCharBtn.GetComponentInChildren<Text>(true);
		creator.pageLeftButton = Build.Btn(t, "PrevCharButton", scrollSnap.PreviousScreen);
		creator.pageRightButton = Build.Btn(t, "NextCharButton", scrollSnap.NextScreen);
		creator.totalUlockedPugs = Build.Label(t, "UnlockedCount");
		creator.pugNameTxt = Build.Label(t, "PugName");
		creator.pugDetails = Build.Label(t, "PugDetails");
		creator.pugBio = Build.Label(t, "PugBio");
		creator.pugReq = Build.Label(t, "PugRequirement");
		creator.shareBtn = Build.Btn(t, "ShareButton").gameObject;
		Button fancyButton = Build.Btn(t, "FancyCatsButton");
		FancyCAtsUrl fancyUrl = fancyButton.gameObject.AddComponent<FancyCAtsUrl>();
		fancyUrl.AppleLink = "https://example.com/apps/apple";
		fancyUrl.GoogleLink = "https://example.com/apps/google";
		fancyUrl.AmazonLink = "https://example.com/apps/amazon";
		fancyButton.onClick.AddListener(fancyUrl.OpenURL);
		creator.FancyCatsBtn = fancyButton.gameObject;
		// Fill runs after the explicit fields, so it adds only the ones still empty.
		Build.Fill(creator);
		Build.Btn(t, "CharSelectBackButton", Send("GoToMainMenu"));
		return panel;
	}

	static GameObject BuildLevelResults()
	{
		GameObject panel = Panel("LevelResultsPanel", UiMenuElements.MenuLevelResults, true);
		Transform t = panel.transform;
		LevelResults results = panel.AddComponent<LevelResults>();
		// These are the three text ids the results screen can pick from.
		results.goodJobTextIds.AddRange(new[] { "GoodJob01", "GoodJob02", "GoodJob03" });
		results.extraCoinsBtn = Build.Btn(t, "ExtraCoinsButton", results.ShowAdForMoreCoins).gameObject;
		results.extraCoinsBtnText = results.extraCoinsBtn.GetComponentInChildren<Text>(true);
		results.noAdsPromt = Build.Popup(t, "NoAdsPopup", "Videos are not available right now.");
		results.noAdsToShowPromt = Build.Popup(t, "NoAdsToShowPopup", "No video to show right now.");
		Build.Fill(results);

		LevelCompleteHelper complete = panel.AddComponent<LevelCompleteHelper>();
		// The next-level helper runs before the switch to play.
		Build.Btn(t, "NextLevelButton", complete.OnNextLevelPressed, Send("GoToStartPlayingGame"));
		ReplayAndMenuButtons(panel, "Results");
		return panel;
	}

	static GameObject BuildPrize()
	{
		GameObject panel = Panel("PrizePanel", UiMenuElements.MenuPrize, false);
		Transform t = panel.transform;
		WinPrizeHelper prize = panel.AddComponent<WinPrizeHelper>();
		// The prize's scene objects come from world, which must be set before BuildPrize runs.
		prize.prizeBoxObjects = world.prizeBoxObjects;
		prize.prizeBox = world.prizeBox;
		prize.charSpawnTransform = world.charSpawnPoint;
		prize.prizeCoinCizSpawnLocation = world.coinSpawnPoint;
		prize.coinePrizePrefab = world.coinPrizePrefab;
		prize.unlockVfxPatricles = world.unlockVfxPrefab;
		prize.unlockVfxConfeti = world.confetti;
		prize.shufflenAnim = world.boxShuffle;
		prize.boxOpenAnim = world.boxOpen;

		prize.prizePanel = Build.Obj("PrizeContent", t);
		Transform content = prize.prizePanel.transform;
		// Opening the box, playing with the new character and playing on after a coin prize each
		// call one WinPrizeHelper method.
		prize.awardPrizeBtn = Build.Btn(content, "OpenBoxButton", prize.AwardPrize);
		prize.awardPrizeBtnAnim = prize.awardPrizeBtn.animator;
		prize.playWithNewCharBtn = Build.Btn(content, "PlayWithNewCharButton", prize.SetNewlyUnlockedCharAsNewMainChar);
		prize.playBtn = Build.Btn(content, "PrizePlayButton", prize.UnlockedCoinPrzie);
		prize.nameTag = Build.Obj("NameTag", content);
		prize.prizeNameTxt = Build.Label(prize.nameTag.transform, "PrizeName");
		prize.prizeDescTest = Build.Label(content, "PrizeDescription");
		prize.pugUnlockCount = Build.Label(content, "PugUnlockCount");
		prize.threeStarText = Build.Label(content, "ThreeStarText");
		prize.rarePug = Build.Obj("RareBadge", content);
		prize.coinePrizeVFX = Build.Obj("CoinPrizeVFX", content);
		// Closing goes through ClosePrize, which picks its destination from the active state and
		// the last screen.
		Build.Btn(content, "PrizeCloseButton", ClosePrize);

		// The selfie mode: the selfie button swaps the prize content for the camera panels, and
		// taking the picture hides its button until WinPrizeHelper puts the view back.
		prize.slefieCamPanel = Build.Obj("SelfieCameraPanel", t, false);
		prize.slefieMenuPanel = Build.Obj("SelfieMenuPanel", t, false);
		prize.slefieMenuPanelPugName = Build.Label(prize.slefieMenuPanel.transform, "SelfiePugName");
		// After OnSelfieTaken, the take button hides itself.
		prize.takeSlefie = Build.Btn(prize.slefieMenuPanel.transform, "TakeSelfieButton", prize.OnSelfieTaken, () => prize.takeSlefie.gameObject.SetActive(false));
		prize.goDoSelfieBtn = Build.Btn(content, "SelfieButton", prize.OnStartSelfieButtonPressed, () => {
			prize.prizePanel.SetActive(false);
			prize.slefieCamPanel.SetActive(true);
			prize.slefieMenuPanel.SetActive(true);
		});

		PointsCounter(t, UiMenuElements.MenuPrize);
		return panel;
	}

	static void BuildCollectible(GameObject root)
	{
		GameObject panel = Panel("CollectiblePanel", UiMenuElements.MenuCollectible, true);
		Transform t = panel.transform;
		// Digging is added to the UI root, with this panel as its uiScreen.
		Digging digging = root.AddComponent<Digging>();
		digging.uiScreen = panel;
		digging.collectibleName = Build.Label(t, "CollectibleName");
		digging.collectilbeStats = Build.Label(t, "CollectibleCount");
		digging.collectilbeInfo = Build.Label(t, "CollectibleInfo");
		digging.collectibleImg = Build.Add<Image>("CollectibleImage", t);
		digging.collectibleNoneImg = new Sprite();
		digging.diggingAnim = Build.Clip(1f);
		digging.noAward = "Only sand this time.";
		// Both buttons hide the panel; only UnlockCharButton also sends GoToGetPrize.
		digging.btnNoCharUnlock = Build.Btn(t, "CollectibleOkButton", () => panel.SetActive(false));
		digging.btnUnlockChar = Build.Btn(t, "UnlockCharButton", () => panel.SetActive(false), Send("GoToGetPrize"));
	}
}
