/*
 * Shows the player's total points followed by c, and enables the animator while enough points are
 * held for a prize. It subscribes once to menu changes and hides the display while a
 * gameplay-blocking screen is active, unless one of menusOkToShowOn is also active.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UiPointsCounter : MonoBehaviour {
    public Text scoreTextElement;
    public Animator anim;

    public GameObject uiElementRoot;

    public List<UiMenuElements> menusOkToShowOn = new List<UiMenuElements>();

    public bool ignoreActiveScnreenCheck;

    /// <summary>
    /// Keeps SetupForevents from adding the handler twice; the subscription is skipped entirely if
    /// ActiveMenuManager does not exist yet at Awake.
    /// </summary>
    bool registerdForEvent = false;
	// Use this for initialization
	void Awake () {
        SetupForevents();
    
        UpdateScoreUi(PickupManager.instance.GetTotalPoints());
    }

    void SetupForevents()
    {
        if (ActiveMenuManager.instance && !registerdForEvent)
        {
            registerdForEvent = true;
            ActiveMenuManager.instance.OnActiveMenuElementChangeEvent += OnActiveMenuLementChange;

        }
    }

    /// <summary>
    /// True if any listed menu is active; an empty list gives false, so blocking screens then
    /// always hide the counter.
    /// </summary>
    bool AreActiveMenusOkToShowOver()
    {
        for (int i = 0; i < menusOkToShowOn.Count; i++)
        {
            if (ActiveMenuManager.instance.IsUiElementAcitve(menusOkToShowOn[i]))
                return true;
        }

        return false;
    }

    void OnActiveMenuLementChange()
    {
        if (ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive() && !AreActiveMenusOkToShowOver())
        {
            DisablePointsUi();
        }
        else
        {        
		    EnablePointsUi();
		}

    }

    void EnablePointsUi()
    {
        if (uiElementRoot)
            uiElementRoot.SetActive(true);

        if (PickupManager.instance)
            UpdateScoreUi(PickupManager.instance.GetTotalPoints());
    }

    void DisablePointsUi()
    {
        if (uiElementRoot)
            uiElementRoot.SetActive(false);
    }

    public void UpdateScoreUi(int score)
    {
        // Without PrizeManager nothing is updated, not even the score text.
        if (!PrizeManager.instance)
            return;

        if (scoreTextElement)
            scoreTextElement.text = score.ToString() + "c";
        if (PrizeManager.instance.EnoughPointsToAwardPrize())
            anim.enabled = true;
        else
            anim.enabled = false;
    }
}
