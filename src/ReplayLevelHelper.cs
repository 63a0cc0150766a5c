/*
 * Finds the object named ControlObject and asks its Control component to replay the current level;
 * this throws if that object is absent.
 */
using UnityEngine;

public class ReplayLevelHelper : MonoBehaviour {
	
	public void OnReplayLevel()
	{
		GameObject.Find ("ControlObject").GetComponent<Control> ().ReplayCurrentLevel ();
	}
}
