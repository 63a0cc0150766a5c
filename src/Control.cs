/*
 * A single persistent game controller runs play as a per-frame state machine on gameState. Awake
 * keeps one instance, and Start either sets up from an existing UI object or loads the Menu scene
 * additively so that OnSceneLoaded can finish the setup. In Setup, Update waits until the menus
 * close and the level has loaded, resets the round, then switches to Playing. Playing runs
 * UpdateGameplayLogic each frame, which alternates the player and AI turns through isHumanTurn and
 * sets LevelLost or LevelWon. Update handles that outcome once, then parks at None until a replay
 * or level-start call fades out and returns to Setup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/// <summary>
/// Main script for controlling the game.
/// </summary>
public class Control : MonoBehaviour 
{
    #region Declarations

    public static Control instance;

    public int bundleBuild;

    // Delegate for player moved.
    public delegate void OnPlayerMoved ();
    public event OnPlayerMoved OnPlayerMoveCompleteEvent;
    
    // Delegate for player turn started.
    public delegate void OnPlayerTurnStarted ();
    public event OnPlayerTurnStarted OnPlayerTurnStartedEvent;

    // Delegate for AI turn started.
    public delegate void OnAiTurnStarted ();
    public event OnAiTurnStarted OnAiTurnStartedEvent;

    // Delegate for level started event.
    public delegate void OnLevelStarted ();
    public event OnLevelStarted OnLevelStartedEvent;

	// Delegate for level won event.
	public delegate void OnLevelWon ();
	public event OnLevelWon OnLevelWonEvent;

    // Delegate for player busted event.
    public delegate void OnPlayerBusted ();
    /// <summary>
    /// Raised first by HandlePlayerBusted, before its audio, telemetry and camera calls.
    /// </summary>
    public event OnLevelWon OnBustedEvent;

	/// <summary>
	/// Update branches on this every frame; None matches no branch, so nothing runs until another
	/// call sets Setup.
	/// </summary>
	public GameState gameState;

    /// <summary>
    /// Recomputed every Playing frame; it is true when no AI unit reports isTurnComplete as false.
    /// </summary>
    public bool haveAllAiCompletedTurn;
        
    /// <summary>
    /// Set by IniSetup; OnSceneLoaded calls IniSetup only while this is still false.
    /// </summary>
    private bool hasUiBeenLoaded = false;
	public GameObject ui;
    
    [HideInInspector]
    public PlayMakerFSM gameflowFSM;

    /// <summary>
    /// Chooses what UpdateGameplayLogic advances: the player unit while true, the AI units while
    /// false.
    /// </summary>
    public bool isHumanTurn = true;

	/// <summary>
	/// Reset to 0 by SetupCurrentGameplayRound and sent with both level-end telemetry calls.
	/// </summary>
	public float timeSpentPlayingCurrentLevel;

    public int levelsCompleteThisSession;

	public float secondsPlayedBeforeThisSession;
    
    public bool playMusic = true;

    /// <summary>
    /// Written by HasAiCapturePlayer with the capturing AI GameObject's name, then sent with the
    /// busted telemetry.
    /// </summary>
    public string nameOfAiThatLastBustedPlayer;

    public GameObject inWorldMenuAssets;

    #region INACTIVITY
    // A cutoff where we consider the player to have
    // become bored or inactive in the level
    public float inactivityTimeThreshold;
    /// <summary>
    /// Seconds without a started player move, counted with Time.deltaTime during Playing; a
    /// blocking screen or a started move resets it.
    /// </summary>
    private float inactivityTime = 0f;
    #endregion

    /// <summary>
    /// Stays empty unless a saved choice is loaded or StoreCurrentLanguage runs.
    /// </summary>
    private string playerLangChoice;

    /// <summary>
    /// When true, PlatformIsKindle returns true whatever the device strings say.
    /// </summary>
    public bool isNotGoogleOriOSBuild;
    #endregion

    static Control ()
    {

    }

	void Awake ()
	{
        // Per-frame timers here add Time.deltaTime, so they still count real seconds at this frame
        // rate.
        Application.targetFrameRate = 30;

		// The first instance kept becomes the singleton; later copies destroy their whole
		// GameObject and do not subscribe to sceneLoaded.
		if (instance == null) {
			instance = this;
		}
		else if (instance != this)
		{
			Destroy (gameObject);
			return;
		}

        // Only the instance that is kept subscribes, so each scene load reaches OnSceneLoaded
        // once.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
        // The name test is case-insensitive, so the additively loaded "Menu" scene from Start
        // qualifies.
        if(!hasUiBeenLoaded && scene.name.ToLower().Contains("menu"))
        {
            IniSetup();
        }
    }

    // Use this for initialization
    void Start () 
    {
        // If a UI object already exists, setup runs now; otherwise the Menu scene loads and
        // OnSceneLoaded runs IniSetup when it arrives.
        ui = GameObject.Find("UI");
        if (ui)
        {
            IniSetup();
        }
        else
        {
            SceneManager.LoadScene("Menu", LoadSceneMode.Additive);
        }

        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
    }

    /// <summary>
    /// Runs once the UI exists and caches the FSM that later sends menu events. It then prepares
    /// the camera, the points UI, telemetry, the language and the music, and ends by entering
    /// Setup.
    /// </summary>
    void IniSetup()
	{
		ui = GameObject.Find("UI");
        hasUiBeenLoaded = true;
		gameflowFSM = ui.GetComponent<PlayMakerFSM>();

        // Setup the first camera.
        CameraSmoothLookAt.instance.SetStaticLandscapeCamera();

		PickupManager.instance.SetupPointsCounterUi();

		TelemetryManager.instance.PostGameBootedEvent();
        
        playerLangChoice = string.Empty;
        // The key is the GameData base identifier plus "HasSetLang". When it is absent or stores
        // an empty string, the system language is used instead.
        if (ES2.Exists(DataStore.GetBaseIdentifier(SaveId.GameData)+"HasSetLang"))
            playerLangChoice = ES2.Load<string>(DataStore.GetBaseIdentifier(SaveId.GameData)+"HasSetLang");

        if (playerLangChoice != string.Empty)
        {
            Debug.Log("Setting lang to player choice: " + playerLangChoice);
            I2.Loc.LocalizationManager.CurrentLanguage = playerLangChoice;
        }
        else
        {
            Debug.Log("Setting lang to sys language: " + Application.systemLanguage);
            // Uses the enum name, so SystemLanguage.French becomes the string "French".
            I2.Loc.LocalizationManager.CurrentLanguage = Application.systemLanguage.ToString();
        }

        SetShadowsForSlowDevices();

        // Playing music for this game
        if (playMusic) 
        {
            // The music event is posted only when playMusic is set.
            AkSoundEngine.PostEvent (4293031125u, gameObject);
        }
        
        MoveToSetupGameState ();
    }

    /// <summary>
    /// Saves the current language under the key that IniSetup reads, so the next IniSetup restores
    /// it instead of using the system language.
    /// </summary>
    public void StoreCurrentLanguage()
    {
        Debug.Log("StoreCurrentLanguage Storing lang as " + I2.Loc.LocalizationManager.CurrentLanguage);
        playerLangChoice = I2.Loc.LocalizationManager.CurrentLanguage;
        ES2.Save<string>(playerLangChoice, DataStore.GetBaseIdentifier(SaveId.GameData) + "HasSetLang");
    }

    private void SetShadowsForSlowDevices()
    {
    }

    public bool PlatformIsKindle ()
    {
        // Case-insensitive substring checks on both the device model and the device name; the
        // build flag alone is also enough.
        return SystemInfo.deviceModel.ToLower().Contains("kindle") ||
               SystemInfo.deviceModel.ToLower().Contains("amazon") ||
               SystemInfo.deviceName.ToLower().Contains("kindle") ||
               SystemInfo.deviceName.ToLower().Contains("amazon") || 
               isNotGoogleOriOSBuild;
    }

    #region SETUP_GAMEPLAY_ROUND
    void SetupCurrentGameplayRound ()
	{
        // Update checks the same flag before calling, so this return only guards direct calls.
        if (!LevelManager.instance.loadingLevelComplete)
        {
            return;
        }

        Debug.Log("SetupCurrentGameplayRound LEVEL LOADED :D :D :D :D");

		// if we have an active solution, setup the level with the solution active
		if(LevelManager.instance.HasSolutionBeenActivatedInCurrentLevel())
		{			
			LevelManager.instance.ReactivateSolutionInCurrentLevel();
		}

		// Units.	
		UnitManager.instance.SetupUnitsForCurrentLevel();

		// Each play starts with the player's turn, even if the last play ended during an AI turn.
		isHumanTurn = true;

		// Moves.
		LevelManager.instance.movesTakenOnCurrentLevelPlay = 0;

		// Pickups.
		PickupManager.instance.ResetPickupsInCurrentLevel ();

        CameraSmoothLookAt.instance.SetupCameraForLevelStart();

		// Set-up order matters: solution, units, turn flag, move counter, pickups and camera come
		// before the start jump and the timer reset.
		UnitManager.instance.GetPlayerUnitLogic().OnDoLevelStartJump();

        timeSpentPlayingCurrentLevel = 0;
    }

    public void StartPlayingNextLevel()
    {
        // State goes to None so gameplay stops during the 0.25 s fade; the delayed call then fires
        // once the screen is black.
        gameObject.GetComponent<SceneFadeInOut> ().FadeToBlack (0.25f);
        gameState = GameState.None;
        Invoke ("StartPlayingNextLevelDelayed", 0.25f);
    }

    /// <summary>
    /// Wraps past the last level; with 100 levels and current index 99, (99 + 1) % 100 = 0 loads
    /// the first level.
    /// </summary>
    public void StartPlayingNextLevelDelayed()
    {
        // Runs behind the black screen; the level after the current one (the first after the last)
        // loads and set-up follows as for a newly selected level.
        StartPlayingNewlySelectedLevel(LevelManager.instance.GetLevelData((LevelManager.instance.GetIndexOfCurrentLevel() + 1) % LevelManager.instance.TotalLevels()));
    }

    public void StartPlayingNewlySelectedLevel(LevelData newLevel)
    {
        // Blacks out at once, hides the previous AI units, then loads the level and its pickups
        // before returning to Setup.
        gameObject.GetComponent<SceneFadeInOut>().FadeToBlack(0f);

        UnitManager.instance.HideAllAiUnits ();
        LevelManager.instance.LoadLevel(newLevel);
        PickupManager.instance.SetupPickupsInActiveLevel ();

        gameState = GameState.None;
        Invoke ("MoveToSetupGameState", 0);
    }

    public void ReplayCurrentLevel()
    {
        // Same fade-and-delay pattern as StartPlayingNextLevel, but it keeps the current level;
        // SetupCurrentGameplayRound later resets the round.
        gameObject.GetComponent<SceneFadeInOut> ().FadeToBlack (0.25f);
        gameState = GameState.None;
        Invoke("ReplayCurrentLevelDelayed", 0.25f);
    }

    public void ReplayCurrentLevelDelayed()
    {
        UnitManager.instance.HideAllAiUnits ();
        MoveToSetupGameState();
    }

    public void ReplayCurrentLevelWithNewCharachter()
    {
        // Returns to Setup with no fade and without hiding the AI units.
        MoveToSetupGameState();
    }

    #endregion

    public void MoveToSetupGameState()
	{
		gameState = GameState.Setup;
	}

	#region LEVEL_LOST_OR_WIN

	public bool HasAiCapturePlayer()
	{
		// Compares each AI unit, in index order, with the player's current position; the first
		// match is recorded and returned, so when two AI units share the player's tile the lower
		// index is named.
		for(int i = 0; i < UnitManager.instance.TotalAiUnits(); i++)
		{
			if(UnitHelper.IsUnitAtDestination(UnitManager.instance.GetAiUnit(i), UnitManager.instance.GetPlayerUnit().gameObject.transform.position))
			{
                nameOfAiThatLastBustedPlayer = UnitManager.instance.GetAiUnit(i).name;
				return true;
			}
		}

		return false;
	}

	// Loss cases: 
	// step on Ai Tile or have an Ai Char occupy your CenterTile LastTile or NextTile.

	// Win case:
	// step onto goal tile.
	public bool HaveLevelGoalRequirementsBeenMet()
	{
        // We don't want the player to win if they are watching the menu...
        if (ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive())
            return false;


        // The goal wins on its own unless the level contains a Key powerup; then the player must
        // also have Key active, so reaching the goal without it leaves play going.
        if (LevelManager.instance.HasPlayerReachedGoalTile())
		{
            if (PickupManager.instance.DoesLevelContainKeyPowerup())
            {
                if (UnitManager.instance.GetPlayerUnitLogic().IsPowerupActive(PowerupType.Key))
                {
                    return true;
                }

                else
                {
                    return false;
                }
            }


            else
            {
                return true;
            }
        }


        
        return false;
	}
	#endregion

    #region UPDATE_GAMEPLAY_LOGIC
    /// <summary>
    /// Handles one Playing frame. It advances the side whose turn it is, rechecks AI completion,
    /// updates the timer and hands the turn back, then tests capture before the goal, so a frame
    /// where both hold ends as LevelLost.
    /// </summary>
    void UpdateGameplayLogic()
	{
        // We don't want to update gameplay logic while in a menu.        
        if (ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive ())
        {
            inactivityTime = 0f;
            return;
        }

        // Keeps counting during AI turns and while the player unit moves.
        inactivityTime += Time.deltaTime;

        // Tap only mode.
		if (isHumanTurn) 
		{
            // Human Unit moving.
			if(UnitManager.instance.GetPlayerUnitLogic().IsMoving())
			{			
				// If still pathfinding, use this logic to update positon.
				if(!UnitManager.instance.GetPlayerUnitLogic().IsUnitAtDestination())
				{
					UnitManager.instance.GetPlayerUnitLogic().UpdateMovement ();
				}

				// pathfinding finished.
				else
				{ 
                    // These steps run once per move, in the frame the player unit arrives: moves
                    // counter, coins, MoveComplete, turn counter, event, then the hand-over if no
                    // turn remains.
                    LevelManager.instance.movesTakenOnCurrentLevelPlay++;

                    // Handle any pickups.
                    PickupManager.instance.HandleCoinPickupCollection();

                    UnitManager.instance.GetPlayerUnitLogic().MoveComplete();                    
                    
                    UnitManager.instance.GetPlayerUnitLogic().IncrementTurnsTaken ();
                    if (OnPlayerMoveCompleteEvent != null)
                    {
                        OnPlayerMoveCompleteEvent();
                    }

                    if (!UnitManager.instance.GetPlayerUnitLogic().CanUnitTakeAnotherTurn())
                    {
                        UnitManager.instance.GetPlayerUnitLogic().TurnComplete();
                        // The AI branch starts running on the next frame.
                        isHumanTurn = false;

                        if (OnAiTurnStartedEvent != null)
                        {
                            OnAiTurnStartedEvent();
                        }
                    }
				}
			}

			// Drag or tap interpretration story. 
			else 
			{			
                if(!ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive())
				{
					// Inactivity resets only when a move actually starts.
					if(UnitManager.instance.GetPlayerUnitLogic().ProccessStartMove())
					{
                        inactivityTime = 0f;
					}
				}
			}
		} 

		// Ai turn logic.
		else 
		{            
            if (UnitManager.instance.TotalAiUnits() == 0)
            {
                // With no AI, the player gets the turn back at once; the return also skips this
                // frame's capture and goal checks.
                isHumanTurn = true; 
                return;
            }

			// Proccess moving AI.
			for(int i = 0; i < UnitManager.instance.TotalAiUnits(); i++)
			{			
				// Ai moving.
				if(UnitManager.instance.GetAiUnitLogic(i).IsMoving())
				{		
					if(!UnitManager.instance.GetAiUnitLogic(i).IsUnitAtDestination())
					{
						UnitManager.instance.GetAiUnitLogic(i).UpdateMovement ();			
					}
					
					// Individual Ai movement complete.
					else
					{
                        UnitManager.instance.GetAiUnitLogic(i).MoveComplete();
					}
				}

				// Ai still has moves, keep having them move.
				else if (UnitManager.instance.GetAiUnitLogic(i).CanUnitTakeAnotherTurn())
				{
					if(UnitManager.instance.GetAiUnitLogic(i).ProccessStartMove())
					{
                        UnitManager.instance.GetAiUnit(i).GetComponent<Animator>().Play("Running");
					}

                    // The turn is counted whether or not ProccessStartMove started a move.
                    UnitManager.instance.GetAiUnitLogic(i).IncrementTurnsTaken ();
				}			

				// Ai turn complete.
				else
				{
					UnitManager.instance.GetAiUnitLogic(i).TurnComplete ();
				}
			}
		}

		// Check if all Ai have completed their turn.
		haveAllAiCompletedTurn = true;
		// Every AI must be turn-complete before control returns to the player; with no AI this
		// stays true, so the hand-back waits for the player's turn to end.
		for(int i = 0; i < UnitManager.instance.TotalAiUnits(); i++)
		{
			if(UnitManager.instance.GetAiUnitLogic(i).isTurnComplete == false)
			{
				haveAllAiCompletedTurn = false;
			}
		} 

        // Runs before the win and loss checks, so the frame that ends the level still adds its
        // time.
        UpdateStats ();

		// Needs !isHumanTurn, so the hand-back happens once per AI turn; the AI units are reset
		// before the event fires.
		if (haveAllAiCompletedTurn && !isHumanTurn)
		{
            UnitManager.instance.ResetAllAiUnitsAfterTurn();            
		
			isHumanTurn = true;

            if (OnPlayerTurnStartedEvent != null)
            {
                OnPlayerTurnStartedEvent();
            }
		}		

		// Check if the level has been won or lost.
		if (HasAiCapturePlayer()) 
		{
			gameState = GameState.LevelLost;
            Debug.Log("UpdateGameplayLogic: gameState = GameState.LevelLost");
			return;
		} 

		if (HaveLevelGoalRequirementsBeenMet()) 
		{
            if (OnLevelWonEvent != null)
            {
                // The event fires during this frame, while the sound, telemetry and menus come
                // from HandleLevelWon on the next Update.
                OnLevelWonEvent();
            }

			gameState = GameState.LevelWon;
            Debug.Log("UpdateGameplayLogic: gameState = GameState.LevelWon");
			return;
		}
	}
    #endregion

    #region UPDATE_STATS
    void UpdateStats ()
	{
        if (gameState != GameState.Playing)
        {
            return;
        }


        // Time spent behind blocking screens is left out of the level timer.
        if (!ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive())
        {
            timeSpentPlayingCurrentLevel += Time.deltaTime;
        }
    }
    #endregion

    public bool IsPlayerInactive()
    {
        // Never inactive while a blocking screen is up; otherwise, with a threshold of 0, the
        // player counts as inactive immediately.
        if(ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive())        
            return false;        

        return inactivityTime >= inactivityTimeThreshold;
    }

    #region HANDLE_GAME_STATE

    /// <summary>
    /// Called once per loss from Update. It fires the event, audio, telemetry and busted camera,
    /// then opens the busted menu 0.5 s later.
    /// </summary>
    private void HandlePlayerBusted()
	{
        if (OnBustedEvent != null)
        {
            OnBustedEvent();
        }

        // The Setup branch sets "Busted" back to 100 when a level starts outside the results and
        // prize menus.
        AkSoundEngine.SetRTPCValue("Busted", 0f);

        AkSoundEngine.PostEvent(349162278u, this.gameObject);

        TelemetryManager.instance.PostLevelEndEvent(LevelManager.instance.GetActiveLevelName(), TelemetryLevelEndReason.Busted, timeSpentPlayingCurrentLevel, LevelManager.instance.movesTakenOnCurrentLevelPlay, nameOfAiThatLastBustedPlayer);

        CameraSmoothLookAt.instance.SetBustedCamera ();

		// Transition to busted UI screen.
		Invoke ("DelayBustedScreen", 0.5f);
    }

    private void DelayBustedScreen()
    {
        gameflowFSM.SendEvent("GoToBustedMenu");
    }

    private void HandleLevelWon()
	{        
        // Play Win Sound
		AkSoundEngine.PostEvent (3736098925u, gameObject);

        TelemetryManager.instance.PostLevelEndEvent(LevelManager.instance.GetActiveLevelName(), TelemetryLevelEndReason.Won, timeSpentPlayingCurrentLevel, LevelManager.instance.movesTakenOnCurrentLevelPlay, string.Empty);

        if (AchievementsManager.instance.getIsSignedIn())
        {
            // Reports only when the three-star count is exactly 25, 50 or 100; wins at any other
            // count report nothing.
            if (LevelManager.instance.LevelsWithThreeStars() == 25)
            {
                AchievementsManager.instance.ReportProgressWithGlobalID("Got3StarsIn25Levels", 5);
            }

            else if (LevelManager.instance.LevelsWithThreeStars() == 50)
            {
                AchievementsManager.instance.ReportProgressWithGlobalID("Got3StarsIn50Levels", 1);
            }

            else if (LevelManager.instance.LevelsWithThreeStars() == 100)
            {
                AchievementsManager.instance.ReportProgressWithGlobalID("Got3StarsIn100Levels", 1);
            }
        }

        // Counts wins only; losses never change it.
        levelsCompleteThisSession++;

		UnitManager.instance.GetPlayerUnitLogic ().PlayLevelWonCelebrations ();

		LevelManager.instance.SetCurrentLevelAsCompleted ();
        	
		// Chooses the menu route: the prize screen and then level end when any character can be
		// unlocked, otherwise straight to level end.
		if (CharManager.instance.CanAnyCharsBeUnlockedFromThreeStarLevels())
		{
			gameflowFSM.SendEvent ("GoToWinPrizeThenLevelEnd");
		} 		
		else
		{			
			gameflowFSM.SendEvent ("GoToLevelEndMenu");
		}        
    }
    #endregion

    void Update () 
	{
		#region GAME_SETUP
		if (gameState == GameState.Setup) 
		{            
            // Set-up runs only once both the character-select and main menus are closed. With only
            // the main menu open, the static camera is aimed instead.
            if (!ActiveMenuManager.instance.IsUiElementAcitve(UiMenuElements.MenuCharSelect) && !ActiveMenuManager.instance.IsUiElementAcitve(UiMenuElements.MenuMain))
            {
                if (!LevelManager.instance.loadingLevelComplete)
                {
                    Debug.Log("LEVEL NOT LOADED");
                    // Stays in Setup and tries again next frame.
                    return;
                }

                // Deativate the in world menu hub if its open, we dont need it in game.
                if(inWorldMenuAssets.activeSelf)                
                    inWorldMenuAssets.SetActive(false); 

                // Swipe state is to do with the menu navigation at level end time.
                InputManager.instance.GetPlayerInputDirection();

                // Back to the meat and potatoes of this step.
                SetupCurrentGameplayRound();
                // Clears any busted panel left over from the previous loss.
                ui.GetComponent<ShowPanels> ().HideBustedPanel ();

                if (CameraSmoothLookAt.instance.IsCameraStatic())
                {
                    CameraSmoothLookAt.instance.EnableDynamicCamera();
                }

                // Pug_005 gets the _1977 filter; every other character gets Willow.
                if(CharManager.instance.GetActiveChar().character == CharType.Pug_005)
                {
                    CameraSmoothLookAt.instance.SetNewScreenFilter(Colorful.Vintage.InstragramFilter._1977);
                }

                else // Default.
                {
                    CameraSmoothLookAt.instance.SetNewScreenFilter(Colorful.Vintage.InstragramFilter.Willow);
                }

                TelemetryManager.instance.PostLevelStartEvent();

                GetComponent<SceneFadeInOut>().FadeToClear(1.25f);

                // The start sound and "Busted" at 100 are skipped while the results or prize menu
                // shows.
                if (!ActiveMenuManager.instance.IsUiElementAcitve(UiMenuElements.MenuLevelResults) && !ActiveMenuManager.instance.IsUiElementAcitve(UiMenuElements.MenuPrize))
                {
                    AkSoundEngine.PostEvent(2463819610u, gameObject);
                    AkSoundEngine.SetRTPCValue("Busted", 100f);
                }

                CharManager.instance.PlayInGameMusicForActiveChar();

                if(OnLevelStartedEvent != null)
                {
                    OnLevelStartedEvent();
                }

                // Gameplay logic first runs on the next frame's Update.
                gameState = GameState.Playing;
                Debug.Log("Moving to GameState.Playing");
            }

            else if(!ActiveMenuManager.instance.IsUiElementAcitve(UiMenuElements.MenuCharSelect))
            {
                // Setup the first camera.
                if (Screen.width < Screen.height)
                {                    
                    CameraSmoothLookAt.instance.SetStaticPortraitCamera();
                }

                else
                {                    
                    CameraSmoothLookAt.instance.SetStaticLandscapeCamera();
                }
            }            
		}
		#endregion

		#region GAME_PLAYING
		else if (gameState == GameState.Playing) 
		{
			UpdateGameplayLogic ();			
		}
		#endregion

		#region LEVEL_LOST
		else if (gameState == GameState.LevelLost) 
		{
			HandlePlayerBusted ();
            // Moving to None keeps the loss handler from running again on the next frame.
            gameState = GameState.None;
        }
        #endregion

        #region LEVEL_WON
        else if (gameState == GameState.LevelWon) 
		{
            HandleLevelWon ();            
            gameState = GameState.None;
        }
        #endregion
    }
}
