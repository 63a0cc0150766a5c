/*
 * Runs the prize screen: a box shuffles, the award button opens it, and an animation event on the
 * box hands out a coin or character prize. The award charges points where needed, spawns the prize
 * model from LeanPool, and offers a selfie mode that moves the model, switches the UI canvas to
 * camera space and later restores it. Each enable resets the screen through Setup and sends
 * GoToGetPrize to the game flow FSM. Each disable stops effects, hides the box and despawns the
 * model. The button handlers then send the flow back to play or to level select.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean;

public class WinPrizeHelper : MonoBehaviour {



    public GameObject prizeBoxObjects;


    public Button awardPrizeBtn;
    public Animator awardPrizeBtnAnim;


    public Button playWithNewCharBtn;
    public Button playBtn;

	Camera camLocation;
    CharacterObject unlockedChar;
    public GameObject coinePrizePrefab;
    public GameObject coinePrizeVFX;

    public GameObject rarePug;


    /// <summary>
    /// Spawned coin or character model, kept so OnDisable can despawn it.
    /// </summary>
    GameObject unlockedPrizeVisual;
	public GameObject nameTag;

	public Text prizeNameTxt;
    public Text prizeDescTest;

    public Text pugUnlockCount;

    public GameObject prizePanel;

    public Button goDoSelfieBtn;
    public Button takeSlefie;

    public GameObject slefieCamPanel;
    public GameObject slefieMenuPanel;

    public Text slefieMenuPanelPugName;

    public Text threeStarText;

    GameObject pugSelfieLocation;

	/// <summary>
	/// Box position taken at start-up; the box and its animator are snapped back here throughout
	/// the shuffle and award.
	/// </summary>
	Vector3 prizeVizSpawnLocation;

    public Vector3 selfiePugScaleLarfe = new Vector3(1.5f, 1.5f, 1.5f);
    /// <summary>
    /// Overwritten at runtime with the model's scale before the selfie enlarges it, so
    /// PostSelfieStuff can restore it.
    /// </summary>
    public Vector3 selfiePugScaleDefault = new Vector3(1.0f, 1.0f, 1.0f);

    Light cameraLight;

    public Transform prizeCoinCizSpawnLocation;
    public Transform charSpawnTransform;

    public GameObject prizeBox;

    public AnimationClip boxOpenAnim;
    public AnimationClip shufflenAnim;

    public Animator boxAnimator;
    public Animator pugAnimator;

    public GameObject unlockVfxPatricles;
    public ParticleSystem unlockVfxConfeti;

    /// <summary>
    /// Set when the prize character came from collectibles; it makes
    /// SetNewlyUnlockedCharAsNewMainChar swap the player in place.
    /// </summary>
    bool didUnlockCharFromCollectibles;

    void Awake()
    {
        // The true argument finds the light even if it starts inactive, so Setup can switch it on.
        cameraLight = Camera.main.GetComponentInChildren<Light>(true);

        pugSelfieLocation = GameObject.Find("PugSelfiPoint");
        camLocation = prizeBoxObjects.GetComponent<Camera>();

		prizeVizSpawnLocation = prizeBox.transform.position;

        boxAnimator = prizeBox.GetComponentInChildren<Animator>(true);

        // The box's animation events drive the award: BoxOpenEvent gives the prize and
        // BoxOpenFinishedEvent freezes the box.
        prizeBox.GetComponentInChildren<AnimationEvent>().OnAnimPlayerdBoxOpenEvent += BoxOpenEvent;
        prizeBox.GetComponentInChildren<AnimationEvent>().OnAnimPlayerdBoxOpenFinishedEvent += BoxOpenFinishedEvent;

    }

    // Use this for initialization
    void Start ()
    {
        // On first activation Unity runs OnEnable before Start, so Setup runs from both; Awake has
        // already read the spawn position the first call needs.
        Setup();

		prizeVizSpawnLocation = prizeBox.transform.position;

    }

	void Setup()
	{

        unlockedChar = null;
        if (cameraLight)
        {
            cameraLight.gameObject.SetActive(true);
        }
        awardPrizeBtn.gameObject.SetActive(true);
        playWithNewCharBtn.gameObject.SetActive(false);
        playBtn.gameObject.SetActive(false);
        nameTag.SetActive(false);
        prizeDescTest.gameObject.SetActive(false);
        slefieCamPanel.SetActive(false);
        slefieMenuPanel.SetActive(false);
        goDoSelfieBtn.gameObject.SetActive(false);

        rarePug.SetActive(false);

        // The three-star hint shows only when a three-star unlock is pending and no collectible
        // unlock is, matching the award order, in which collectibles win.
        if (CharManager.instance.CanAnyCharsBeUnlockedFromThreeStarLevels() && !CharManager.instance.CanAnyCharsBeUnlockedFromCollectibles())
        {
            threeStarText.gameObject.SetActive(true);
            threeStarText.text = I2.Loc.ScriptLocalization.Get("YouGotThreeStarsText");
            // Fills the {[LEVELS_REQ]} placeholder with the number of three-star levels the
            // pending character needs.
            threeStarText.text = threeStarText.text.Replace("{[LEVELS_REQ]}", CharManager.instance.GetCharThatCanBeUnlockedFromThreeStarLevels().numberOfThreeStarLevelsNeeded.ToString());

        }
        else
        {
            threeStarText.gameObject.SetActive(false);
        }

        // The button works if any source can pay out: enough points, a collectible unlock or a
        // three-star unlock.
        if (PrizeManager.instance.EnoughPointsToAwardPrize() || CharManager.instance.CanAnyCharsBeUnlockedFromCollectibles() || 
            CharManager.instance.CanAnyCharsBeUnlockedFromThreeStarLevels())
        {
            awardPrizeBtn.interactable = true;
            awardPrizeBtn.enabled = true;   
            awardPrizeBtnAnim.enabled = true;
        }
        else
        {
            awardPrizeBtn.interactable = false;
            awardPrizeBtn.enabled = false;
            awardPrizeBtnAnim.enabled = false;
        }

        CameraSmoothLookAt.instance.SetupStaticCamera(camLocation);

        prizeBox.SetActive(true);
        prizeBox.transform.position = prizeVizSpawnLocation;
        boxAnimator.enabled = true;
        // Restarts BoxShuffle from its first frame at normal speed, undoing the speed 0 freeze
        // left by BoxOpenFinishedEvent.
        boxAnimator.Play("BoxShuffle", 0, 0.0f);
        boxAnimator.speed = 1f;
        didUnlockCharFromCollectibles = false;
        Invoke("ShuffleAnimComplete", shufflenAnim.length);
    }

    /// <summary>
    /// Reschedules itself once per shuffle clip length while the animator is still in BoxShuffle,
    /// re-pinning the box each time; the chain stops once the open trigger moves the animator to
    /// another state.
    /// </summary>
    void ShuffleAnimComplete()
    {
        if (boxAnimator.GetCurrentAnimatorStateInfo(0).IsName("BoxShuffle"))
        {
            prizeBox.transform.position = prizeVizSpawnLocation;
            boxAnimator.transform.position = prizeVizSpawnLocation;
            Invoke("ShuffleAnimComplete", shufflenAnim.length);
        }
    }

    public void AwardPrize()
    {
        threeStarText.gameObject.SetActive(false);
        awardPrizeBtn.gameObject.SetActive(false);
        prizeBox.transform.position = prizeVizSpawnLocation;
        boxAnimator.transform.position = prizeVizSpawnLocation;
        // Only starts the opening; the prize is given when the box animation raises BoxOpenEvent.
        boxAnimator.SetTrigger("PlayBoxOpen");
    }

    void BoxOpenEvent()
    {
        DoAwardPrizePostBoxAnim();
    }

    void BoxOpenFinishedEvent()
    {
        // Holds the box on the first frame of BoxOpen by setting speed 0, then moves the box
        // object to the world origin.
        boxAnimator.Play("BoxOpen", 0, 0.0f);
        boxAnimator.speed = 0f;
        prizeBox.transform.position = Vector3.zero;
        
    }

    /// <summary>
    /// Order matters: if everything is unlocked, or every prize character is and no collectible or
    /// three-star unlock is pending, a coin is given; otherwise pending collectible and three-star
    /// unlocks come first and cost no coins; only a bought prize deducts the cost.
    /// </summary>
    void DoAwardPrizePostBoxAnim()
    {


        nameTag.SetActive(true);
        pugUnlockCount.enabled = false;

        unlockVfxConfeti.Play();

        if ((CharManager.instance.AreAllCharsUnlocked(CharUnlockCondition.Prize) && !CharManager.instance.CanAnyCharsBeUnlockedFromCollectibles() && !CharManager.instance.CanAnyCharsBeUnlockedFromThreeStarLevels())
            || CharManager.instance.AreAllCharsUnlocked())
        {
            AwardCoinPrize();
            PickupManager.instance.RemovePoints(PrizeManager.instance.GetPrizeCost());
            return;

        }
        else
        {
            if(CharManager.instance.CanAnyCharsBeUnlockedFromCollectibles())
            {
                AwardCharPrize();
				return;
            }

            if (CharManager.instance.CanAnyCharsBeUnlockedFromThreeStarLevels())
            {
                AwardCharPrize();
                return;
            }

            // Reached only with no free unlock pending; the confetti and name tag are already on
            // when this returns with no prize.
            if (!PrizeManager.instance.EnoughPointsToAwardPrize())
            {
                Debug.LogError("AwardPrize called but we cannot do it Captian!");
                return;
            }

            // The chance roll picks character or coin, and both branches charge the same
            // GetPrizeCost.
            if (PrizeManager.instance.GetPrizeTypeBasedOnChance() == PrizeType.Char)
            {
                AwardCharPrize();
                PickupManager.instance.RemovePoints(PrizeManager.instance.GetPrizeCost());
            }
            else
            {
                AwardCoinPrize();
                PickupManager.instance.RemovePoints(PrizeManager.instance.GetPrizeCost());
            }
        }

    }

    void AwardCoinPrize()
    {
        AkSoundEngine.PostEvent(748303040u, this.gameObject);
        // The text is the awarded points plus c, so 250 shows as 250c; the telemetry call below
        // strips that last character, so the two must change together.
        prizeNameTxt.text = PickupManager.instance.AwardPointsForPrize() + "c";
        unlockedPrizeVisual = LeanPool.Spawn(coinePrizePrefab, prizeCoinCizSpawnLocation.position, prizeCoinCizSpawnLocation.rotation);
        coinePrizeVFX.SetActive(true);
        playBtn.gameObject.SetActive(true);

        TelemetryManager.instance.PostPrizeWon(PrizeType.Coin, prizeNameTxt.text.Substring(0, prizeNameTxt.text.Length - 1));
    }

    void AwardCharPrize()
    {
        unlockedChar = CharManager.instance.UnlockChar();
        // If UnlockChar returns an empty character (nothing was left to unlock), nothing is shown
        // for it and no buttons appear.
        if (unlockedChar.character != CharType.None)
        {
            prizeNameTxt.text = unlockedChar.GetCharName();
            rarePug.SetActive(unlockedChar.IsPugRare());

            prizeDescTest.gameObject.SetActive(true);
            if (unlockedChar.unlockCondition == CharUnlockCondition.Collectible)
            {
                // Read later when choosing whether to keep playing with the new character in
                // place.
                didUnlockCharFromCollectibles = true;
                prizeDescTest.text = I2.Loc.ScriptLocalization.Get("CollectedAndToUnlocked");
                // Both placeholders are filled in the localized text: {[VALUE]} with the
                // collectible count and {[COLLECTIBLE_NAME]} with that collectible's name.
                prizeDescTest.text = prizeDescTest.text.Replace("{[VALUE]}", unlockedChar.numberOfCollectibleNeeded.ToString());
                prizeDescTest.text = prizeDescTest.text.Replace("{[COLLECTIBLE_NAME]}", PrizeManager.instance.GetCollectibleName(unlockedChar.collectilbeNeededToUnlock).ToString());
            }
            else if (unlockedChar.unlockCondition == CharUnlockCondition.LevelsWithThreeStars)
            {
                prizeDescTest.text = I2.Loc.ScriptLocalization.Get("ThreeStarsAndUnlockedPlural");
                prizeDescTest.text = prizeDescTest.text.Replace("{[VALUE]}", unlockedChar.numberOfThreeStarLevelsNeeded.ToString());
            }
            else
            {
                prizeDescTest.text = I2.Loc.ScriptLocalization.Get("WinnerText");

            }

            AkSoundEngine.PostEvent(3066932550u, this.gameObject);
            Invoke("PlayAudioForUnlockedPug", 1.65f); // sync with prize anims

            unlockedPrizeVisual = LeanPool.Spawn(unlockedChar.charPrefab, charSpawnTransform.position, charSpawnTransform.rotation);

            LeanPool.Spawn(unlockVfxPatricles, charSpawnTransform.position, charSpawnTransform.rotation);

            // Replaces any animator set in the inspector with the spawned model's own animator.
            pugAnimator = unlockedPrizeVisual.GetComponentInChildren<Animator>();
            pugAnimator.Play("Unlocked");
            goDoSelfieBtn.gameObject.SetActive(true);
            playWithNewCharBtn.gameObject.SetActive(true);
            pugUnlockCount.enabled = true;
            // Shown as unlocked over total, for example 5/12.
            pugUnlockCount.text = CharManager.instance.GetTotalUnlockedChars() + "/" + CharManager.instance.GetTotalChars();

            TelemetryManager.instance.PostPrizeWon(PrizeType.Char, prizeNameTxt.text);

        }
    }

    public void PlayAudioForUnlockedPug()
    {
        // The event name is the character's CharType name; after a coin prize unlockedChar is
        // still the null set by Setup.
        if(unlockedChar)
            AkSoundEngine.PostEvent(unlockedChar.character.ToString(), this.gameObject);

    }

    /// <summary>
    /// Only reachable after a character prize, since AwardCharPrize is the only award step that
    /// shows goDoSelfieBtn. It moves the model to the PugSelfiPoint pose, saves and enlarges its
    /// scale, and switches the UI canvas to camera space 3 units in front of the main camera.
    /// </summary>
    public void OnStartSelfieButtonPressed()
    {
        unlockVfxConfeti.Stop();
        unlockedPrizeVisual.transform.position = pugSelfieLocation.transform.position;
        unlockedPrizeVisual.transform.rotation = pugSelfieLocation.transform.rotation;

        selfiePugScaleDefault = unlockedPrizeVisual.transform.localScale;
        unlockedPrizeVisual.transform.localScale = selfiePugScaleLarfe;
        slefieMenuPanelPugName.text = unlockedChar.GetCharName();

        CameraSmoothLookAt.instance.DisablecreenFilter();
        Control.instance.ui.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        Control.instance.ui.GetComponent<Canvas>().planeDistance = 3f;
        Control.instance.ui.GetComponent<Canvas>().worldCamera = Camera.main;

        if (cameraLight)
        {
            cameraLight.gameObject.SetActive(false);
        }

    }

    public void OnSelfieTaken()
    {
        // The achievement is reported only while signed in; the telemetry and delayed restore
        // happen either way.
        if (AchievementsManager.instance.getIsSignedIn())
        {
            AchievementsManager.instance.ReportProgressWithGlobalID("Selfie", 1);
        }

        TelemetryManager.instance.PostSelfieTaken(unlockedChar.GetCharName());
        Invoke("PostSelfieStuff", 0.1f);
    }

    /// <summary>
    /// Undoes OnStartSelfieButtonPressed: puts the canvas back to overlay, resets the screen
    /// filter, returns the model to charSpawnTransform with its saved scale and shows the prize
    /// panel again.
    /// </summary>
    public void PostSelfieStuff()
    {
        unlockVfxConfeti.Play();
        Control.instance.ui.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        Control.instance.ui.GetComponent<Canvas>().worldCamera = Camera.main;
        CameraSmoothLookAt.instance.ResetScreenFilter();
        unlockedPrizeVisual.transform.position = charSpawnTransform.position;
        unlockedPrizeVisual.transform.rotation = charSpawnTransform.rotation;
        unlockedPrizeVisual.transform.localScale = selfiePugScaleDefault;
        takeSlefie.gameObject.SetActive(true);
        slefieCamPanel.SetActive(false);
        slefieMenuPanel.SetActive(false);
        prizePanel.SetActive(true);
        goDoSelfieBtn.gameObject.SetActive(true);
        if (cameraLight)
        {
            cameraLight.gameObject.SetActive(true);
        }
    }



    /// <summary>
    /// After a character prize only. If the screen was opened from gameplay or pause, or the
    /// character came from collectibles, the player unit is swapped in place and play resumes.
    /// Otherwise the level restarts with the new character and the flow goes to level select.
    /// Deactivating this object at the end runs the OnDisable cleanup.
    /// </summary>
    public void SetNewlyUnlockedCharAsNewMainChar()
    {
        if(unlockedChar == null)
        {
            Debug.LogError("SetNewlyUnlockedCharAsNewMainChar No New char!");
            return;
        }


        // A level end is recorded only if a level was being played.
        if(Control.instance.gameState == GameState.Playing)
        {
            TelemetryManager.instance.PostLevelEndEvent(LevelManager.instance.GetActiveLevelName(), TelemetryLevelEndReason.ReloadWithWonChar, Control.instance.timeSpentPlayingCurrentLevel, LevelManager.instance.movesTakenOnCurrentLevelPlay, string.Empty);
        }

        if (ActiveMenuManager.instance.GetLastMenuScreen() == UiMenuElements.Gameplay || ActiveMenuManager.instance.GetLastMenuScreen() == UiMenuElements.MenuPause
            || didUnlockCharFromCollectibles)
        {
            CharManager.instance.UpdatePlayerUnitInPlace(unlockedChar);
            Control.instance.gameflowFSM.SetState("StartPlayingGame");
            CameraSmoothLookAt.instance.SetupCameraForLevelStart();
            CameraSmoothLookAt.instance.EnableDynamicCamera();
        }
        else
        {
            CharManager.instance.RestartLevelWithNewChar(unlockedChar);
            Control.instance.gameflowFSM.SetState("LevelSelectScreen");
        }
        
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Changes the main character only; game flow and this screen are left as they are.
    /// </summary>
    public void SetUnlockedCharAsMainChar()
    {
        if (unlockedChar == null)
        {
            Debug.LogError("SetUnlockedCharAsMainChar No New char!");
            return;
        }

        CharManager.instance.SetNewChar(unlockedChar);
    }

    public void UnlockedCoinPrzie()
    {
        if (Control.instance.gameState == GameState.Playing)
        {
            TelemetryManager.instance.PostLevelEndEvent(LevelManager.instance.GetActiveLevelName(), TelemetryLevelEndReason.ReloadWonCoin, Control.instance.timeSpentPlayingCurrentLevel, LevelManager.instance.movesTakenOnCurrentLevelPlay, string.Empty);
        }

        // Same routing as the character case, but MenuCollectible also resumes play. This object
        // is not deactivated here, and the level-start camera setup is not called.
        if (ActiveMenuManager.instance.GetLastMenuScreen() == UiMenuElements.Gameplay || ActiveMenuManager.instance.GetLastMenuScreen() == UiMenuElements.MenuPause || ActiveMenuManager.instance.GetLastMenuScreen() == UiMenuElements.MenuCollectible)
        {
            Control.instance.gameflowFSM.SetState("StartPlayingGame");
            CameraSmoothLookAt.instance.EnableDynamicCamera();
        }
        else
        {
            Control.instance.gameflowFSM.SetState("LevelSelectScreen");
        }
    }
    void OnEnable()
    {
        // Every time the screen opens, Setup resets it and the game flow FSM gets GoToGetPrize.
        Setup();
        Control.instance.gameflowFSM.SendEvent("GoToGetPrize");
    }

    void OnDisable()
    {
        unlockVfxConfeti.Stop();
        didUnlockCharFromCollectibles = false;
        if (boxAnimator)
            boxAnimator.enabled = false;
        if (cameraLight)
        {
            cameraLight.gameObject.SetActive(false);
        }

        if(prizeBox)
        {
            prizeBox.transform.position = prizeVizSpawnLocation;
        }

        // Hides the box and coin effect and despawns the prize model at once, so the next opening
        // starts without a leftover model.
        prizeBox.SetActive(false);

        coinePrizeVFX.SetActive(false);
        if (unlockedPrizeVisual != null)
        {
            LeanPool.Despawn(unlockedPrizeVisual, 0f);
            unlockedPrizeVisual = null;
        }


    }

}
