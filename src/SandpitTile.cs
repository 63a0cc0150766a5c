/*
 * Shows either pre-dig or post-dig art and keeps the dug state across sessions through ES2. Start
 * loads the saved flag. Dig swaps the art once and saves true.
 */
using UnityEngine;

public class SandpitTile : MonoBehaviour {

	public GameObject preDigArt;
	public GameObject postDigArt;

	bool hasBeenDug;

	void Start () {
		hasBeenDug = false;
		if(ES2.Exists(GetSavePath())) {
			hasBeenDug = ES2.Load<bool>(GetSavePath());
		} 
		
		if (hasBeenDug) {
			preDigArt.SetActive (false);
			postDigArt.SetActive (true);
		} else {
			preDigArt.SetActive (true);
			postDigArt.SetActive (false);
		}

	}

	public void Dig () {
		if (!hasBeenDug) {
			preDigArt.SetActive (false);
			postDigArt.SetActive (true);
			hasBeenDug = true;
			ES2.Save (hasBeenDug, GetSavePath());
		}
	}

	public bool HasBeenDug() {
		return hasBeenDug;
	}

	string GetSavePath()
	{
		string id = gameObject.name;


		// The key is the sandpit base id plus level name plus object name, so two same-named
		// sandpits in one level share a saved state.
		return DataStore.GetBaseIdentifier (SaveId.Sandpits) + LevelManager.instance.GetActiveLevelName () + id;
	}
}
