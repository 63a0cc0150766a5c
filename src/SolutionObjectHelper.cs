/*
 * Marks a solution point in a level and also runs in the editor. On Start it makes sure a parent
 * carries a SolutionHandler and copies that handler's objective. When a collider tagged unit
 * enters, it hides itself, sets hit and reports its objective and number to LevelManager.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SolutionObjectHelper : MonoBehaviour {

	public bool autoIncrementNumber;
	public LevelObjectiveType objective;
	public int number = -1;
	[HideInInspector]
	public bool hit;

	TextMesh theTextMesh;

	private bool isDebug;
	private int instanceId;

	Vector3 baseScale = new Vector3 (1.0f, 1.0f, 1.0f);

	void Start () {
		if (transform.GetComponentInParent<SolutionHandler> ()  == null) {
			if(transform.parent && transform.parent.gameObject) {
				// Because of ExecuteInEditMode this can also add the component to a parent in the
				// editor scene. An object with no parent gets none.
				transform.parent.gameObject.AddComponent<SolutionHandler>();
				Debug.Log ("SolutionObjectHelper Adding SolutionHandler to parent object.");
			}
		} 

		if (transform.GetComponentInParent<SolutionHandler> ()) {
			// GetComponentInParent also checks this object itself, not only its ancestors.
			objective = transform.GetComponentInParent<SolutionHandler> ().levelObjectiveSolution;
		} else {
			Debug.Log("SolutionObjectHelper Unable to find SolutionHandler parent object!!");
		}


		
	}

	public void SetScale(float scale) {
		// Scale is relative to unit size: passing 2 sets (2, 2, 2).
		transform.localScale = baseScale * scale;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "unit") {
			if (gameObject.activeSelf) {
				gameObject.SetActive (false);
			}
			hit = true;
			LevelManager.instance.OnSolutionPointHit(objective, number);
		}
	}
}
