/*
 * Runs the character lineup screen. On the first enable it spawns one model per character in a
 * rising row in front of the camera and gives locked characters hiddenPugMaterial. On every enable
 * it picks the starting character, places the camera and plays entry sounds. A scroll-snap
 * selection event drives CharHighlighted, which scales the chosen model, moves the camera, keeps
 * only nearby models active, and fills the name, bio, requirement and buy-button text. Purchase
 * events from IAPManager repeat that refresh and, on success, respawn the model with particles and
 * audio. currentChar indexes both pugs and CharManager's character list, so the two must line up.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using I2.Loc;

public class CharSelectCreator : MonoBehaviour
{

    public SimpleScrollSnap scrollSnap; // Reference for the SimpleScrollSnap script.
    public Button selectCharBtn; // Reference for the button to go to the next panel.
    public Button buyCharBtn;
    public Text buyCharText;
    public Button pageLeftButton;
    public Button pageRightButton;
    public GameObject lineupStartLocation;
    public Text totalUlockedPugs;
    public Text pugNameTxt;
    public Text pugReq;
    public Text pugDetails;
    public Text pugBio;
    public GameObject rareGroup;
    /// <summary>
    /// Index of the highlighted character; it is used for pugs, CharManager.instance.characters and
    /// the scroll snap's item index alike.
    /// </summary>
    public int currentChar;
    public CharType currentCharacter;
    /// <summary>
    /// Set once the models have been spawned, so later enables reuse them instead of spawning a
    /// second set.
    /// </summary>
    private bool CachedData;
    /// <summary>
    /// True from OnEnable until the end of the first CharHighlighted call, which keeps that first
    /// refresh from playing the character's voice event.
    /// </summary>
    private bool firstHighlightedPug;
    public Light cameraLight;

    /// <summary>
    /// Set by PickedNewChar and cleared on each enable; OnDisable plays its goal-reached sound only
    /// while this is false.
    /// </summary>
    private bool hackyDidWePickAChar;

    public Material hiddenPugMaterial;
    public ParticleSystem pugUnlockedParticles;
    public Color specialTextColor;

    public GameObject shareBtn;

    public GameObject FancyCatsBtn;

    /// <summary>
    /// Step between neighbouring models; with the default (0, 0, 1), model i sits i units further
    /// along z than model 0.
    /// </summary>
    public Vector3 baseCharSpaceOffset = new Vector3(0, 0, 1f);
    /// <summary>
    /// Offset from a model to the camera target; by default the camera aims 5 units along x from
    /// the highlighted model.
    /// </summary>
    public Vector3 baseCameraOffset = new Vector3(5f, 0, 0);
    public Vector3 selectedUnitScale = new Vector3(1.5f, 1.5f, 1.5f);
    public Vector3 defaltUnitScale = new Vector3(1.0f, 1.0f, 1f);

    public List<CharacterObject> pugs = new List<CharacterObject>();
    /// <summary>
    /// Runs parallel to pugs and holds each character's unlock state at spawn time, which lets
    /// OnEnable spot characters unlocked since then.
    /// </summary>
    public List<bool> pugUnlockedCache = new List<bool>();

    void Awake()
    {
        // The true argument also finds the light on an inactive child; the light is switched on in
        // OnEnable and off in OnDisable.
        cameraLight = Camera.main.GetComponentInChildren<Light>(true);
    }

    void Start()
    {
        // Both purchase events and the scroll snap's selection event lead into the refresh methods
        // below.
        IAPManager.instance.OnPugPurchasedCompleteEvent += PugPurchaseComplete;
        IAPManager.instance.OnPugPurchasedSuccessfullyEvent += PugPurchaseCompleteSuccessfully;

        scrollSnap.OnScrollSnapItemSelectedEvent += CharHighlighted;
    }

    /// <summary>
    /// Activates models whose index is within five of currentChar and deactivates the rest; for
    /// currentChar 7 that is indices 2 to 12. Entries without a model are skipped, and SetActive is
    /// called only when the state actually changes.
    /// </summary>
    public void UpdateVisibleChars(int currentChar)
    {
        for (int i = 0; i < pugs.Count; i++)
        {
            if (pugs[i].charGameObject)
            {
                if (i == currentChar
                    || i == currentChar - 5
                    || i == currentChar - 4
                    || i == currentChar - 3
                    || i == currentChar - 2
                    || i == currentChar - 1
                    || i == currentChar + 1
                    || i == currentChar + 2
                    || i == currentChar + 3
                    || i == currentChar + 4
                    || i == currentChar + 5)
                {

                    if (!pugs[i].charGameObject.activeSelf)
                    {
                        pugs[i].charGameObject.SetActive(true);
                    }

                }
                else
                {
                    if (pugs[i].charGameObject.activeSelf)
                    {
                        pugs[i].charGameObject.SetActive(false);
                    }
                }
            }
        }
    }

    private void CharHighlighted()
    {
        // A negative index means nothing is selected, so the method leaves the whole screen
        // untouched, sound included.
        if (scrollSnap.GetSelectItemIndex() < 0)
        {
            return;
        }
        else
        {
            AkSoundEngine.PostEvent(2698747613u, gameObject);
        }

        //change the scale of the characters
        pugs[currentChar].charGameObject.transform.localScale = defaltUnitScale;

        // The old model goes back to default scale before currentChar changes, so only the new
        // selection stays enlarged.
        currentChar = scrollSnap.GetSelectItemIndex();
        pugs[currentChar].charGameObject.transform.localScale = selectedUnitScale;
       
        CameraSmoothLookAt.instance.SetInterpCameraTargetPosition(GetCamTargetPosition());
        UpdateVisibleChars(currentChar);

        // Skipped on the refresh that OnEnable triggers, because firstHighlightedPug is cleared
        // only at the end of this method.
        if (!firstHighlightedPug)
        {
            PlayAudioForUnlockedPug();
        }

        shareBtn.SetActive(CharManager.instance.characters[currentChar].IsUnlocked());

        // Switches music to the highlighted character's track while browsing.
        CharManager.instance.PlayInGameMusicForSpecifcChar(CharManager.instance.characters[currentChar].character);

        pugNameTxt.text = CharManager.instance.characters[currentChar].GetCharName();
        // The placeholder tokens in the localized strings are replaced with the character's age
        // and likes, joined by a vertical bar.
        pugDetails.text = ScriptLocalization.Get("AgeText").Replace("{[CHAR_AGE]}", CharManager.instance.characters[currentChar].GetCharAge().ToString()) + " | " + ScriptLocalization.Get("LikesText").Replace("{[CHAR_LIKES]}", CharManager.instance.characters[currentChar].GetCharLikes().ToString());
        pugBio.text = CharManager.instance.characters[currentChar].GetCharBio();
        pugReq.gameObject.SetActive(true);

        rareGroup.SetActive(CharManager.instance.characters[currentChar].IsPugRare());
        // This button appears only while the Pug_025 character is highlighted.
        FancyCatsBtn.SetActive(CharManager.instance.characters[currentChar].character == CharType.Pug_025);

        if (CharManager.instance.characters[currentChar].IsUnlocked())
        {
            selectCharBtn.gameObject.SetActive(true);
            buyCharBtn.gameObject.SetActive(false);
            pugReq.text = string.Empty;
        }
        else
        {
            selectCharBtn.gameObject.SetActive(false);
            buyCharBtn.gameObject.SetActive(true);

            // Each reason for a disabled buy button shows a different number of dashes: four
            // before IAP initialization, three during a purchase, two when the character isn't
            // available to purchase, and one when it is available but can't be bought now.
            if (IAPManager.instance.IsInitialized() == false)
            {
                // Purchasing has not succeeded initializing yet.
                buyCharText.text = "----";
                buyCharBtn.interactable = false;
            }
            else if( IAPManager.instance.IsPurchaseInProgress() )
            {
                buyCharText.text = "---";
                buyCharBtn.interactable = false;
            }
            else if (IAPManager.instance.CanPugBePurchased(CharManager.instance.characters[currentChar].character))
            {
                buyCharText.text = IAPManager.instance.GetPugPurchaseCost(CharManager.instance.characters[currentChar].character);
                buyCharBtn.interactable = true;
            }
            else
            {

                if(IAPManager.instance.AvailableToPurchase(CharManager.instance.characters[currentChar].character) == false)
                {
                    buyCharText.text = "--";
                }
                else
                {
                    buyCharText.text = "-";
                }
                
                buyCharBtn.interactable = false;
            }

            // Reset to black on every locked highlight, so the special colour used for buy-only
            // characters doesn't carry over to the next one.
            pugReq.color = Color.black;

            if (CharManager.instance.characters[currentChar].unlockCondition == CharUnlockCondition.Collectible)
            {
                // The suffix picks the plural of the collectible name: none when one item is
                // needed or the type is c001, es for c002, and s otherwise.
                if (CharManager.instance.characters[currentChar].numberOfCollectibleNeeded == 1 || CharManager.instance.characters[currentChar].collectilbeNeededToUnlock == CollectibleType.c001)
                {
                    pugReq.text = ScriptLocalization.Get("CollectText").Replace("{[COLLECT_REQ]}", PrizeManager.instance.CollectiblesNeededToMeetRequirements(CharManager.instance.characters[currentChar].collectilbeNeededToUnlock, CharManager.instance.characters[currentChar].numberOfCollectibleNeeded).ToString()) + " " + ScriptLocalization.Get("MoreText") + " " + PrizeManager.instance.GetCollectibleName(CharManager.instance.characters[currentChar].collectilbeNeededToUnlock);
                }
                else if (CharManager.instance.characters[currentChar].collectilbeNeededToUnlock == CollectibleType.c002)
                {
                    pugReq.text = ScriptLocalization.Get("CollectText").Replace("{[COLLECT_REQ]}", PrizeManager.instance.CollectiblesNeededToMeetRequirements(CharManager.instance.characters[currentChar].collectilbeNeededToUnlock, CharManager.instance.characters[currentChar].numberOfCollectibleNeeded).ToString()) + " " + ScriptLocalization.Get("MoreText") + " " + PrizeManager.instance.GetCollectibleName(CharManager.instance.characters[currentChar].collectilbeNeededToUnlock) + "es ";
                }
                else
                {
                    pugReq.text = ScriptLocalization.Get("CollectText").Replace("{[COLLECT_REQ]}", PrizeManager.instance.CollectiblesNeededToMeetRequirements(CharManager.instance.characters[currentChar].collectilbeNeededToUnlock, CharManager.instance.characters[currentChar].numberOfCollectibleNeeded).ToString()) + " " + ScriptLocalization.Get("MoreText") + " " + PrizeManager.instance.GetCollectibleName(CharManager.instance.characters[currentChar].collectilbeNeededToUnlock) + "s ";
                }
            }
            else if (CharManager.instance.characters[currentChar].unlockCondition == CharUnlockCondition.LevelsWithThreeStars)
            {
                // Shows how many three-star levels are still missing: needing 10 with 4 earned
                // displays 6.
                pugReq.text = ScriptLocalization.Get("GetThreeStarsText").Replace("{[LEVELS_REQ]}", (CharManager.instance.characters[currentChar].numberOfThreeStarLevelsNeeded - LevelManager.instance.LevelsWithThreeStars()).ToString());
            }
            else if (CharManager.instance.characters[currentChar].unlockCondition == CharUnlockCondition.BuyOnly)
            {
                // Buy-only characters show the UnlimitedHints text in specialTextColor in place of
                // a requirement.
                pugReq.text = ScriptLocalization.Get("UnlimitedHints");
                pugReq.color = specialTextColor;
            }
            else
            {
                pugReq.text = ScriptLocalization.Get("PrizeText");
            }
        }

        firstHighlightedPug = false;
    }

    public void PurchaseCurrentSelectedChar()
    {
        // Disabled at once so a second purchase can't start; PugPurchaseComplete re-enables it.
        buyCharBtn.interactable = false;
        IAPManager.instance.InitiatePugPurchase(CharManager.instance.characters[currentChar].character);
    }

    public void PugPurchaseComplete()
    {
        buyCharBtn.interactable = true;
        CharHighlighted(); // refresh the menu to a locked or unlocked state
    }

    public void PugPurchaseCompleteSuccessfully()
    {
        // Replaces the hidden-material model with a fresh instance, then plays the unlock
        // particles where that model stands.
        UpdateUnlockedPugVisual(currentChar);

        pugUnlockedParticles.transform.position = pugs[currentChar].charGameObject.transform.position;
        pugUnlockedParticles.Play();

        //Player Particle Effect
        AkSoundEngine.PostEvent(448684906u, gameObject);

        // Invoke finds the method by its name, so renaming PlayAudioForUnlockedPug would silently
        // stop this delayed voice, which follows 1.65 seconds after the unlock effect.
        Invoke("PlayAudioForUnlockedPug", 1.65f);

    }

    public void PlayAudioForUnlockedPug()
    {
        // The event name is the character's CharType member name, taken from the enum's ToString.
        AkSoundEngine.PostEvent(((System.Enum)CharManager.instance.characters[currentChar].character).ToString(), gameObject);
    }

    private int GetIndexOfCurrentCharInPugCharList()
    {
        for (int i = 0; i < pugs.Count; ++i)
        {
            if (CharManager.instance.GetActiveChar().character == pugs[i].character)
            {
                return i;
            }
        }
        Debug.LogError("GetIndexOfCurrentCharInPugCharList Didn't find the right char!");
        return 0;
    }

    void ToggleAllCharsActive(bool bActive)
    {
        // Switches every spawned model on or off; entries without a model are skipped.
        for (int i = 0; i < pugs.Count; i++)
        {
            if (pugs[i].charGameObject)
            {
                pugs[i].charGameObject.SetActive(bActive);
            }
        }
    }

    public void NewCharachterChosen()
    {
        // When a level is in progress, its play is recorded as ended with reason
        // ReloadWithDiffChar, along with the time and moves so far, before the level restarts with
        // the new character.
        if (Control.instance.gameState == GameState.Playing)
        {
            TelemetryManager.instance.PostLevelEndEvent(LevelManager.instance.GetActiveLevelName(), TelemetryLevelEndReason.ReloadWithDiffChar , Control.instance.timeSpentPlayingCurrentLevel, LevelManager.instance.movesTakenOnCurrentLevelPlay, string.Empty);
        }

        CharManager.instance.RestartLevelWithNewChar(pugs[currentChar]);
    }

    public void PickedNewChar()
    {
        hackyDidWePickAChar = true;
    }

    Vector3 GetCamTargetPosition()
    {
        // The camera target is the model's position plus baseCameraOffset, so it follows the
        // highlighted model.
        return pugs[currentChar].charGameObject.transform.position + baseCameraOffset;
    }

    void UpdateUnlockedPugVisual(int pugCharIndex)
    {
        // Position and rotation are read before the old object is destroyed, because they can't be
        // read afterwards.
        Vector3 pos = pugs[pugCharIndex].charGameObject.transform.position;
        Quaternion rot = pugs[pugCharIndex].charGameObject.transform.rotation;

        // The object is destroyed straight away rather than returned to the pool; the replacement
        // spawned in its place keeps the same position and rotation, and gets the lineup set-up
        // that OnEnable gives every model.
        DestroyImmediate(pugs[pugCharIndex].charGameObject);

        // The prefab comes from CharManager's list at the same index, and the fresh instance keeps
        // its own materials, so the unlocked character no longer shows hiddenPugMaterial.
        GameObject newCharObject = Lean.LeanPool.Spawn(CharManager.instance.characters[pugCharIndex].charPrefab, pos, rot);
        // Stored back in pugs so that later scaling, visibility and camera calls reach the new
        // object.
        pugs[pugCharIndex].charGameObject = newCharObject;

        if (newCharObject.GetComponent<CameraObjectOfInterest>())
        {
            newCharObject.GetComponent<CameraObjectOfInterest>().enabled = false;
        }

        if (newCharObject.GetComponent<BounceObject>())
        {
            newCharObject.GetComponent<BounceObject>().enabled = false;
        }

        if (newCharObject.GetComponentInChildren<Projector>())
        {
            newCharObject.GetComponentInChildren<Projector>().enabled = false;
        }

        if (newCharObject.GetComponentInChildren<ParticleSystem>())
        {
            newCharObject.GetComponentInChildren<ParticleSystem>().enableEmission = false;
        }

        foreach (MeshRenderer meshRenderer in newCharObject.GetComponentsInChildren<MeshRenderer>())
        {
            meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            meshRenderer.receiveShadows = false;
        }
    }

    void OnEnable()
    {
        if (cameraLight)
        {
            cameraLight.gameObject.SetActive(true);
        }

        // All lineup setup depends on LevelManager existing; without it, enabling only switches on
        // the camera light.
        if (LevelManager.instance)
        {
            // Models are spawned only once; later enables only reset the selection, camera and
            // audio.
            if (CachedData == false)
            {
                CameraSmoothLookAt.instance.SetupStaticCamera(CameraSmoothLookAt.instance.lineupCamera);
                pugs = CharManager.instance.characters;
                // The row starts at the screen centre, three units in front of the main camera.
                Vector3 startPos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 3f));

                for (int i = 0; i < pugs.Count; i++)
                {
                    // y rises before each spawn, so model i stands 0.05 * (i + 1) above the start
                    // point; with the default offsets, model 2 sits 0.15 up and 2 along z.
                    startPos.y += 0.05f;

                    pugs[i].charGameObject = Lean.LeanPool.Spawn(CharManager.instance.characters[i].charPrefab, startPos + baseCharSpaceOffset * i, Quaternion.identity);
                    // Each model faces a point offset by baseCameraOffset from its own slot and is
                    // then turned 35 degrees back around y.
                    pugs[i].charGameObject.transform.LookAt(startPos + baseCameraOffset + baseCharSpaceOffset * i);
                    pugs[i].charGameObject.transform.Rotate(0, -35, 0);

                    // For each lineup model these components are disabled, particle emission is
                    // stopped and mesh shadows are turned off.
                    if (pugs[i].charGameObject.GetComponent<CameraObjectOfInterest>())
                    {
                        pugs[i].charGameObject.GetComponent<CameraObjectOfInterest>().enabled = false;
                    }

                    if (pugs[i].charGameObject.GetComponent<BounceObject>())
                    {
                        pugs[i].charGameObject.GetComponent<BounceObject>().enabled = false;
                    }

                    if (pugs[i].charGameObject.GetComponentInChildren<Projector>())
                    {
                        pugs[i].charGameObject.GetComponentInChildren<Projector>().enabled = false;
                    }

                    if (pugs[i].charGameObject.GetComponentInChildren<Projector>())
                    {
                        pugs[i].charGameObject.GetComponentInChildren<Projector>().enabled = false;
                    }

                    if (pugs[i].charGameObject.GetComponentInChildren<ParticleSystem>())
                    {
                        pugs[i].charGameObject.GetComponentInChildren<ParticleSystem>().enableEmission = false;
                    }

                    for (int j = 0; j < pugs[i].charGameObject.GetComponentsInChildren<MeshRenderer>().Length; ++j)
                    {
                        pugs[i].charGameObject.GetComponentsInChildren<MeshRenderer>()[j].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                        pugs[i].charGameObject.GetComponentsInChildren<MeshRenderer>()[j].receiveShadows = false;
                    }

                    // Locked characters get hiddenPugMaterial on every child renderer.
                    if (!pugs[i].IsUnlocked())
                    {
                        for (int j = 0; j < pugs[i].charGameObject.GetComponentsInChildren<Renderer>().Length; ++j)
                        {
                            pugs[i].charGameObject.GetComponentsInChildren<Renderer>()[j].material = hiddenPugMaterial;
                        }

                    }

                    // Stored at spawn time so a later enable can tell which characters have been
                    // unlocked since.
                    pugUnlockedCache.Add(pugs[i].IsUnlocked());
                }

                CachedData = true;
            }

            firstHighlightedPug = true;

            totalUlockedPugs.text = CharManager.instance.GetTotalUnlockedChars().ToString() + " / " + CharManager.instance.GetTotalChars().ToString();

            ToggleAllCharsActive(true);

            // The free hint character takes priority over the last saved one; the request flag is
            // cleared right after, so it applies to one opening only.
            if (CharManager.instance.wantsToBugHintPug)
            {
                currentChar = CharManager.instance.GetIndexForChar(CharManager.instance.GetFreeHintCharType());
                currentCharacter = CharManager.instance.GetFreeHintCharType();
            }
            else
            {
                currentChar = CharManager.instance.GetLastSavedCarachter();
                currentCharacter = CharManager.instance.GetActiveChar().character;
                
            }

            CharManager.instance.wantsToBugHintPug = false;

            // The scroll snap is set up only after currentChar is chosen, and the camera is then
            // placed and aimed from that index.
            scrollSnap.Setup(currentChar);
            
            CameraSmoothLookAt.instance.SetupLineupCamera(GetCamTargetPosition());
            CameraSmoothLookAt.instance.SetInterpCameraTargetPosition(GetCamTargetPosition());

            // Which entry sound plays depends on the menu screen shown before this one.
            if (ActiveMenuManager.instance.GetLastMenuScreen() == UiMenuElements.MenuMain)
            {

                AkSoundEngine.PostEvent(2902062114u, gameObject);
            }
            else if (ActiveMenuManager.instance.GetLastMenuScreen() == UiMenuElements.MenuLevelResults)
            {
                AkSoundEngine.PostEvent(3214590904u, gameObject);
            }


            // Characters whose cached state is locked but which are now unlocked get a fresh
            // model.
            for (int i = 0; i < pugs.Count; ++i)
            {
                if (pugs[i].IsUnlocked() && pugUnlockedCache[i] == false)
                {
                    UpdateUnlockedPugVisual(i);
                }
            }

            if (ActiveMenuManager.instance.GetLastMenuScreen() == UiMenuElements.MenuBusted)
            {

                AkSoundEngine.PostEvent(3632603688u, gameObject);
            }
             
            AkSoundEngine.SetRTPCValue("Pug_Distance", 0);

            AkSoundEngine.PostEvent(1043602492u, gameObject);

            hackyDidWePickAChar = false;

            // Fills the panel for the starting character with the voice event suppressed, because
            // firstHighlightedPug is still true.
            CharHighlighted();

            // The frame rate is raised to 60 while the lineup is open and set to 30 in OnDisable.
            Application.targetFrameRate = 60;
        }
    }

    void OnDisable()
    {
        Application.targetFrameRate = 30;

        if (CharManager.instance)
        {
            // Returns the music from the browsed character's track to the active character's.
            CharManager.instance.PlayInGameMusicForActiveChar();
        }

        // The goal-reached sound plays only when no new character was picked while this screen was
        // open.
        if (LevelManager.instance && LevelManager.instance.HasPlayerReachedGoalTile() && !hackyDidWePickAChar)
        {
            AkSoundEngine.PostEvent(3884663467u, gameObject);
        }

        if (cameraLight)
        {
            cameraLight.gameObject.SetActive(false);
        }

        // Models are hidden only under the same LevelManager check that guards their spawning.
        if (LevelManager.instance)
        {
            ToggleAllCharsActive(false);
        }
        AkSoundEngine.PostEvent(3159102926u, gameObject);

        CameraSmoothLookAt.instance.DisableLineupCamera();
    }
}
