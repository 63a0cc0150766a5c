using UnityEngine;
using UnityToolbag;
using System.Collections.Generic;

public class GoalTilePugPlacer : MonoBehaviour
{

	public GameObject pug;
	[SortableArrayAttribute] public List<Transform> pugSpawnLocations = new List<Transform> ();
	public List<GameObject> pugs = new List<GameObject> ();
	List<int> suitablePugs = new List<int> ();

	bool IsPugSuitableForPartyBus (int pug)
	{
		//Pug 0 is no Pug! None!
		if (pug < 0) {
			return false;
		}
		//Not the characters that is driving it...
		if (CharManager.instance.characters [pug].character == CharManager.instance.GetActiveChar ().character) {
			return false;
		}

		return true;
	}

	public static void ShuffleArray (List<int> list)
	{
		// Random.Range with ints excludes its upper bound, so swapIndex runs from 0 to i.
		for (int i = list.Count - 1; i > 0; i--) {
			int swapIndex = Random.Range (0, i + 1);
			int temp = list [i];
			list [i] = list [swapIndex];
			list [swapIndex] = temp;
		}
	}

	void Start ()
	{

		//First find the pugs that we can add.
		for (int i = 0; i < CharManager.instance.characters.Count; i++) {
			if (IsPugSuitableForPartyBus (i)) {
				suitablePugs.Add (i);
			}
		}

		// Shuffling first makes the first N indices a random pick.
		ShuffleArray (suitablePugs);

		// Needs at least as many suitable characters as spawn points, or suitablePugs[i] throws.
		for (int i = 0; i < pugSpawnLocations.Count; i++) {

			pug = Lean.LeanPool.Spawn (CharManager.instance.characters [suitablePugs [i]].charPrefab, pugSpawnLocations [i].transform.position, pugSpawnLocations [i].transform.rotation);
			if (pug) {
				//First disable the pugs script this is so not controlable
				pug.GetComponent<BaseUnit> ().enabled = false;

				if (pug.GetComponent<CameraObjectOfInterest> ()) {
					// DestroyImmediate removes the component now instead of at frame end.
					DestroyImmediate (pug.GetComponent<CameraObjectOfInterest> ());
				}

				if (pug.GetComponentInChildren<Projector> ()) {
					pug.GetComponentInChildren<Projector> ().enabled = false;
				}

				for (int j = 0; j < pug.GetComponentsInChildren<MeshRenderer> ().Length; j++) {
					pug.GetComponentsInChildren<MeshRenderer> () [j].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
					pug.GetComponentsInChildren<MeshRenderer> () [j].receiveShadows = false;
				}

				pug.GetComponent<BounceObject> ().EnableBounce ();

				pug.name = "GoalPug" + pug.name;
				// Parents the copy under this tile so it moves with it.
				pug.transform.SetParent (this.gameObject.transform);
				pugs.Add (pug);
			}
		}
	}

	void OnDestroy ()
	{
	}

}
