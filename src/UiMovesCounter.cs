/*
 * Shows the number of moves taken in the current level play. The counter is hidden while a
 * gameplay-blocking screen is up or when the level has no Moves objective. It refreshes on menu
 * changes, completed player moves and level start, and the subscriptions are made once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiMovesCounter : MonoBehaviour {
    public GameObject uiElementRoot;
    public Text textElement;
	public bool showCounterForActiveLevel;
	// Use this for initialization
	void Start () {
		

        ActiveMenuManager.instance.OnActiveMenuElementChangeEvent += UpdateMoveText;
        Control.instance.OnPlayerMoveCompleteEvent += UpdateMoveText;
		Control.instance.OnLevelStartedEvent += OnLevelStarted;

		OnLevelStarted();
        UpdateMoveText();
    }

	void OnLevelStarted()
	{
		showCounterForActiveLevel = LevelManager.instance.GetActiveLevel().DoesCurrentLevelHaveObjective(LevelObjectiveType.Moves);
		// Hidden at level start; the root comes back on the next UpdateMoveText call that passes
		// both checks.
		uiElementRoot.SetActive(false);
    }

    void UpdateMoveText()
    {
        if (ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive())
        {
            uiElementRoot.SetActive(false);
            return;
        }

		if (!showCounterForActiveLevel)
		{
			uiElementRoot.SetActive(false);
			return;
		}

        uiElementRoot.SetActive(true);

        // Counts of 1000 or more are shown as 1000.
        if (LevelManager.instance.movesTakenOnCurrentLevelPlay < 1000)
            textElement.text = LevelManager.instance.movesTakenOnCurrentLevelPlay.ToString();
        else
            textElement.text = 1000.ToString();
    }
}
