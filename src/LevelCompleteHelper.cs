/*
 * Holds references to the level-complete panel's star images and move-count texts. It forwards the
 * next-level button press to Control.StartPlayingNextLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class LevelCompleteHelper : MonoBehaviour {

	public GameObject starDetailsPanel;
	public Image star_1;
	public Image star_2;
	public Image star_3;
	public Text movesTakenText;
	public Text movesForTwoStarsText;
	public Text movesForThreeStarsText;
	public Text playerLowestMovesText;

	public string movesTakenString = string.Empty;
	public string movesForStarsString = string.Empty;
	public string playersLowestMoveString = string.Empty;

	void OnEnable () {
		
	}

	public void OnNextLevelPressed()
	{
		Control.instance.StartPlayingNextLevel ();
	}
}
