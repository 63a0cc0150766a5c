/*
 * Holds a ray, a hit and a target name, and can shake the main camera through its PerlinShake
 * component; Update does nothing.
 */
using UnityEngine;

public class HappyTapTapPug : MonoBehaviour
{

	Ray ray;
	RaycastHit hit;

	public string objectToTestName = "DougThePug";

	void ShakeTheCamera ()
	{
		PerlinShake shake = Camera.main.GetComponent ("PerlinShake") as PerlinShake;
		shake.PlayShake ();
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
