/*
 * On Awake, loads the WorldArt, Scene and Menu scenes additively in that order, so the starting
 * scene stays loaded underneath them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameIni : MonoBehaviour
{

	void Awake ()
	{

		Debug.Log ("GAME STARTED. Loading World....");
		SceneManager.LoadScene ("WorldArt", LoadSceneMode.Additive);
		Debug.Log ("GAME STARTED. Loading scene....");
		SceneManager.LoadScene ("Scene", LoadSceneMode.Additive);
		Debug.Log ("GAME STARTED. Loading Menu....");
		SceneManager.LoadScene ("Menu", LoadSceneMode.Additive);
	}
}
