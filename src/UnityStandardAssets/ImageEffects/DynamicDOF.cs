/*
 * Points DepthOfField's focal transform at the spawned player object once it can be found by name,
 * searching each frame until then.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
public class DynamicDOF : MonoBehaviour {

	public GameObject target;
	public bool gotTarget;

	// Update is called once per frame
	void Update () {
	
		if (!gotTarget) {
			target = GameObject.Find ("Unit_Player(Clone)");
			if (target) {
				GetComponent<DepthOfField> ().focalTransform = target.transform;
				gotTarget = true;	
			}
		}

		// Unity treats a destroyed object as null here, so a destroyed player restarts the search
		// for a new one.
		if (target == null) {
			gotTarget = false;		
		}
	}
}
}
