/*
 * Drives a paged level-selection panel: each enable picks the page holding the current active
 * level, or the next page when that page is fully completed, then lays out buttons for it with
 * number, stars, coin badge, colour, outline and lock state. The page arrows re-run that layout
 * for an adjacent page, and a click resolves its level from the page's first level index and hands
 * it to Control. CacheReferences must run before layout; it is guarded by cachedButtons and called
 * from Awake and lazily from layout. The end-of-game popup is shown once, tracked by a flag saved
 * through ES2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LevelSelectCreator : MonoBehaviour
{
    public GameObject endOfGamePopup;
    /// <summary>
    /// Set once CacheReferences finishes; SetLevelStars does nothing until then, and layout calls
    /// CacheReferences while it is still false.
    /// </summary>
    private bool cachedButtons = false;
    private GameObject levelSelectPannel;
    public Button[] levelSelectButtons;
    public Button pageLeftButton;
    public Button pageRightButton;
    public GameObject levelsLeftGroup;
    public Text levelsLeftTxt;
    public string levelsLeftWords_01;
    public Text beachTxt;
    /// <summary>
    /// Maps each level button to its child images whose names contain "Star_", in
    /// GetComponentsInChildren order; SetLevelStars indexes 0 to 2, so each button needs at least
    /// three.
    /// </summary>
    public Dictionary<Button, List<Image>> buttonStarsDict = new Dictionary<Button, List<Image>>();
    private Camera levelSelectCamera;
    /// <summary>
    /// When true, buttons show each level data's name instead of a 1-based sequential number.
    /// </summary>
    public bool showRealLevelNumber = false;
    private Vector3 allOne = new Vector3(1.0F, 1.0F, 1.0F);
    /// <summary>
    /// Key suffix appended to the game data base identifier for the saved end-of-game flag.
    /// </summary>
    private static string shownEndOfGameScreenId = "endOfGameScreenShown";

    public Color levelCurrentColour;
    public Color levelEnabledColour;
    public Color levelLockedColour;
    public Color levelCompletedColour;
    public Color levelNextCompletedColour;

    public Color coinOn;
    public Color coinOff;
    public Color starOff;
    public Color starOn;
    public Color starHidden;
    /// <summary>
    /// Filled by CacheReferences at the same index as levelSelectButtons, so it must be at least as
    /// long as that array.
    /// </summary>
    public Image[] coinImages;
    public Vector2 outLineDistance = new Vector2(2.0F, 2.0F);
    public Vector2 outLineDistanceLarge = new Vector2(5.0F, 5.0F);

    private Pause pauseScript;
    /// <summary>
    /// Loaded from saved data in CacheReferences, so once set the end-of-game popup stays
    /// suppressed in later sessions.
    /// </summary>
    private bool shownEndOfLevelScreen = false;

    void Awake()
    {
        CacheReferences();
    }

    private void CacheReferences()
    {
        if (!cachedButtons)
        {
            // Only loads when the key exists; otherwise the field keeps false.
            if (ES2.Exists(DataStore.GetBaseIdentifier(SaveId.GameData) + shownEndOfGameScreenId))
            {
                shownEndOfLevelScreen = ES2.Load<bool>(DataStore.GetBaseIdentifier(SaveId.GameData) + shownEndOfGameScreenId);
            }

            levelSelectCamera = GameObject.Find("LevelSelectCamera").GetComponent<Camera>();

            if (!levelSelectCamera)
            {
                Debug.LogWarning("LevelSelectCreator Unable to find camers!");
            }

            pauseScript = GameObject.Find("UI").GetComponentInChildren<Pause>(true);
            levelSelectPannel = GameObject.Find("UI").transform.FindChild("LevelSelectionPanel").gameObject;

            for (int i = 0; i < levelSelectButtons.Length; i++)
            {
                // Copies the loop index so each listener captures its own value; a C# for-loop
                // variable is shared across iterations, so capturing i directly would give every
                // listener the final value.
                int tempInt = i;
                levelSelectButtons[i].onClick.AddListener(() => ButtonClicked(tempInt));
            }

            for (int i = 0; i < levelSelectButtons.Length; i++)
            {
                List<Image> tempList = new List<Image>();

                tempList.AddRange(levelSelectButtons[i].GetComponentsInChildren<Image>());

                // Removes non-star images in place; j-- re-checks the element that slid into the
                // removed slot.
                for (int j = 0; j < tempList.Count; j++)
                {
                    if (!tempList[j].name.Contains("Star_"))
                    {
                        tempList.RemoveAt(j);
                        j--;
                    }
                }

                buttonStarsDict.Add(levelSelectButtons[i], tempList);
            }

            for (int i = 0; i < levelSelectButtons.Length; i++)
            {
                List<Image> tempList = new List<Image>();
                tempList.AddRange(levelSelectButtons[i].GetComponentsInChildren<Image>());

                // If several child images contain "Coin", the last one found is kept.
                for (int j = 0; j < tempList.Count; j++)
                {
                    if (tempList[j].name.Contains(("Coin")))
                    {
                        coinImages[i] = tempList[j];
                    }
                }
            }

            cachedButtons = true;
        }
    }

    /// <summary>
    /// levelIndex is the global level index, while btnIndex is the button's slot on the page; for
    /// example slot 2 on a page starting at level 12 shows level 14.
    /// </summary>
    private void SetLevelStars(int levelIndex, Button theLevelButton, int btnIndex)
    {
        if (!cachedButtons)
        {
            return;
        }

        // The coin badge is visible only for levels whose data records that double coins for three
        // stars was shown.
        coinImages[btnIndex].gameObject.SetActive(LevelManager.instance.GetLevelData(levelIndex).hasShownDoubleCoinsForThreeStars);

        // A count of 1 to 3 lights that many images in order and dims the rest; any other count,
        // such as 0, hides all three.
        switch (LevelManager.instance.GetLevelData(levelIndex).GetLevelStars())
        {
            case 3:
                buttonStarsDict[theLevelButton][0].color = starOn;
                buttonStarsDict[theLevelButton][1].color = starOn;
                buttonStarsDict[theLevelButton][2].color = starOn;
                break;
            case 2:
                buttonStarsDict[theLevelButton][0].color = starOn;
                buttonStarsDict[theLevelButton][1].color = starOn;
                buttonStarsDict[theLevelButton][2].color = starOff;
                break;
            case 1:
                buttonStarsDict[theLevelButton][0].color = starOn;
                buttonStarsDict[theLevelButton][1].color = starOff;
                buttonStarsDict[theLevelButton][2].color = starOff;
                break;
            default:
                buttonStarsDict[theLevelButton][0].color = starHidden;
                buttonStarsDict[theLevelButton][1].color = starHidden;
                buttonStarsDict[theLevelButton][2].color = starHidden;
                break;
        }
    }

    /// <summary>
    /// The left arrow appears on every page after the first and the right arrow on every page
    /// before the last; with 3 pages, page 0 shows only right, page 1 both, page 2 only left.
    /// </summary>
    private void ShowPageButtons(int page)
    {
        pageLeftButton.gameObject.SetActive(false);
        pageRightButton.gameObject.SetActive(false);

        if (page > 0)
        {
            pageLeftButton.gameObject.SetActive(true);
        }

        if (page < (LevelPageHelper.GetTotalPages() - 1))
        {
            pageRightButton.gameObject.SetActive(true);
        }
    }

    private void SetupLevelSelectionPannelAtPage(int page)
    {
        if (!cachedButtons)
        {
            CacheReferences();
        }

        // Global index of the level on slot 0, used to offset every slot below.
        int firstLevelOnPage = LevelPageHelper.GetIndexOfFirstLevelOnPage(page);

        // Stores the page before reading it back, so the arrows, the title and later click
        // handling all use this page.
        LevelPageHelper.SetCurrentLevelMenuPage(page);

        ShowPageButtons(LevelPageHelper.GetCurrentLevelMenuPage());

        // The title is the localized beach label plus a 1-based page count; page index 1 of 4
        // shows "2/4" after the label.
        beachTxt.text = I2.Loc.ScriptLocalization.Get("BEACH") + " " + (LevelPageHelper.GetCurrentLevelMenuPage() + 1).ToString() + "/" + LevelPageHelper.GetTotalPages().ToString();

        // The levels-left counter only shows on the page that holds the current active level.
        if (LevelPageHelper.GetPageOfCurrentActiveLevel() != page)
        {
            levelsLeftGroup.SetActive(false);
        }
        else
        {
            levelsLeftGroup.SetActive(true);

            // Uses the singular term for exactly one level and the plural term otherwise,
            // including 0; the count is prefixed with no space, so any spacing must come from the
            // translation.
            if (LevelPageHelper.GetTotalLevelsNotCompletedOnPage(LevelPageHelper.GetCurrentLevelMenuPage()) == 1)
            {
                levelsLeftTxt.text = LevelPageHelper.GetTotalLevelsNotCompletedOnPage(LevelPageHelper.GetCurrentLevelMenuPage()) + I2.Loc.ScriptLocalization.Get("levelLeftText");
            }
            else
            {
                levelsLeftTxt.text = LevelPageHelper.GetTotalLevelsNotCompletedOnPage(LevelPageHelper.GetCurrentLevelMenuPage()) + I2.Loc.ScriptLocalization.Get("LevelsLeftText");
            }


        }

        for (int i = 0; i < levelSelectButtons.Length; i++)
        {
            // Slots past the last level, as on a partial final page, are hidden.
            if (i + firstLevelOnPage < LevelManager.instance.TotalLevels())
            {
                SetLevelStars(i + firstLevelOnPage, levelSelectButtons[i], i);

                if (showRealLevelNumber)
                {
                    levelSelectButtons[i].GetComponentInChildren<Text>(true).text = string.Empty + LevelManager.instance.GetLevelData(i + firstLevelOnPage).name;
                }
                else
                {
                    // Sequential 1-based label: slot 0 on a page starting at level 12 reads "13".
                    levelSelectButtons[i].GetComponentInChildren<Text>(true).text = string.Empty + (i + firstLevelOnPage + 1);
                }

                levelSelectButtons[i].gameObject.SetActive(true);

                // Buttons are reused across pages, so each shown one is first reset to the
                // enabled, unanimated, small-outline state to drop the previous page's styling.
                levelSelectButtons[i].image.color = levelEnabledColour;
                levelSelectButtons[i].interactable = true;
                levelSelectButtons[i].animator.enabled = false;
                levelSelectButtons[i].transform.localScale = allOne;

                levelSelectButtons[i].GetComponent<Outline>().effectDistance = outLineDistance;
                levelSelectButtons[i].GetComponent<Outline>().enabled = false;

                // Only the current level gets the enlarged outline, and only on its own page.
                if (LevelPageHelper.GetPageOfCurrentActiveLevel() == page)
                {
                    if (i + firstLevelOnPage == LevelManager.instance.GetIndexOfCurrentLevel())
                    {
                        levelSelectButtons[i].GetComponent<Outline>().enabled = true;
                        levelSelectButtons[i].GetComponent<Outline>().effectDistance = outLineDistanceLarge;
                    }
                }

                // Completed takes precedence over the lock check; an incomplete level that
                // LevelPageHelper reports as not playable is tinted and made unclickable.
                if (LevelManager.instance.GetLevelData(i + firstLevelOnPage).IsLevelCompleted())
                {
                    levelSelectButtons[i].image.color = levelCompletedColour;
                }
                else if (!LevelPageHelper.IsLevelPlayable(i + firstLevelOnPage))
                {
                    levelSelectButtons[i].image.color = levelLockedColour;
                    levelSelectButtons[i].interactable = false;
                }
            }
            else
            {
                levelSelectButtons[i].gameObject.SetActive(false);
            }

            PulseNextLevelToPlay(page);
        }
    }

    /// <summary>
    /// Only after returning from the level results screen, marks the first slot on the page that is
    /// playable, not completed and not the current level, tinting it and enabling its Animator,
    /// then stops.
    /// </summary>
    private void PulseNextLevelToPlay(int page)
    {
        if (ActiveMenuManager.instance.GetLastMenuScreen() != UiMenuElements.MenuLevelResults)
        {
            return;
        }

        int firstLevelOnPage = LevelPageHelper.GetIndexOfFirstLevelOnPage(page);

        for (int i = 0; i < levelSelectButtons.Length; i++)
        {
            if (i + firstLevelOnPage != LevelManager.instance.GetIndexOfCurrentLevel())
            {
                if (LevelPageHelper.IsLevelPlayable(i + firstLevelOnPage))
                {
                    if (!LevelManager.instance.GetLevelData(i + firstLevelOnPage).IsLevelCompleted())
                    {
                        levelSelectButtons[i].image.color = levelNextCompletedColour;
                        levelSelectButtons[i].GetComponent<Animator>().enabled = true;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resolves the level from the page currently stored in LevelPageHelper, so layout must have
    /// set that page before clicks arrive.
    /// </summary>
    private void ButtonClicked(int buttonNo)
    {
        LevelData theLevelData = LevelManager.instance.GetLevelData(buttonNo + LevelPageHelper.GetIndexOfFirstLevelOnCurrentPage());

        // If a level is mid-play, reports it to telemetry as ended by choosing a new level before
        // switching.
        if (Control.instance.gameState == GameState.Playing)
        {
            TelemetryManager.instance.PostLevelEndEvent(LevelManager.instance.GetActiveLevelName(), TelemetryLevelEndReason.NewLevelSelected, Control.instance.timeSpentPlayingCurrentLevel, LevelManager.instance.movesTakenOnCurrentLevelPlay, string.Empty);
        }

        Control.instance.StartPlayingNewlySelectedLevel(theLevelData);

        // Tells the parent PlayMaker state machine to move on to gameplay.
        gameObject.GetComponentInParent<PlayMakerFSM>().SendEvent("GoToStartPlayingGame");
    }

    /// <summary>
    /// No bounds check is made here; ShowPageButtons hides this arrow on the first page.
    /// </summary>
    public void LeftButtonPressed()
    {
        SetupLevelSelectionPannelAtPage(LevelPageHelper.GetCurrentLevelMenuPage() - 1);
    }

    public void RightButtonPressed()
    {
        SetupLevelSelectionPannelAtPage(LevelPageHelper.GetCurrentLevelMenuPage() + 1);
    }

    /// <summary>
    /// Returns true at most once: the first call that finds every level complete sets the flag and
    /// saves it, so later calls return false, also in later sessions.
    /// </summary>
    private bool ShouldShowEndOfGameScreen()
    {
        if (!shownEndOfLevelScreen)
        {
            if (LevelManager.instance.AreAllLevelsComplete())
            {
                shownEndOfLevelScreen = true;
                ES2.Save(shownEndOfLevelScreen, DataStore.GetBaseIdentifier(SaveId.GameData) + shownEndOfGameScreenId);
                return true;
            }
        }

        return false;
    }

    void OnEnable()
    {
        if (LevelManager.instance)
        {
            // If the active level's page is fully complete, opens the following page instead; when
            // all of page 1 is done, page 2 is shown.
            if (LevelPageHelper.AreAllLevelsOnPageComplete(LevelPageHelper.GetPageOfCurrentActiveLevel()))
            {
                LevelPageHelper.SetCurrentLevelMenuPage(LevelPageHelper.GetPageOfCurrentActiveLevel() + 1);
            }
            else
            {
                LevelPageHelper.SetCurrentLevelMenuPage(LevelPageHelper.GetPageOfCurrentActiveLevel());
            }

            SetupLevelSelectionPannelAtPage(LevelPageHelper.GetCurrentLevelMenuPage());
            // Popup visibility is recomputed on every enable, which hides the popup again once the
            // one-time flag is set.
            endOfGamePopup.SetActive(ShouldShowEndOfGameScreen());
        }

        if (CameraSmoothLookAt.instance)
        {
            // Switches to the level-select camera while the panel is enabled; OnDisable restores
            // the dynamic camera.
            CameraSmoothLookAt.instance.SetupStaticCamera(levelSelectCamera);
        }
    }

    void OnDisable()
    {
        if (CameraSmoothLookAt.instance)
        {
            CameraSmoothLookAt.instance.EnableDynamicCamera();
        }
    }
}
