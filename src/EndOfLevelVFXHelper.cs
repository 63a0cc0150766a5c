/*
 * Plays a particle effect five units above the goal tile marker when a level is won, and stops it
 * when the next level starts.
 */
using UnityEngine;

public class EndOfLevelVFXHelper : MonoBehaviour {

	public ParticleSystem vfx;

	Vector3 pos; 

	void Start () {
		Control.instance.OnLevelStartedEvent += OnLevelStarted;
		Control.instance.OnLevelWonEvent += OnLevelWon;
	}

	void OnLevelWon() {
		pos = LevelManager.instance.goalTileMarker.transform.position; 
		pos.y+=5;
		vfx.transform.position = pos;
		vfx.Play ();
	}

	void OnLevelStarted() {
		vfx.Stop ();
	}
}
