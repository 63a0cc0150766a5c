/*
 * Posts a fixed sound event on this object, and sets the Pug_Distance game parameter to 8 with no
 * game object given.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {

	public void PlayCameraSound () {
		AkSoundEngine.PostEvent (3553871316u, gameObject);
	}

	public void SetVanDistance () {
		AkSoundEngine.SetRTPCValue ("Pug_Distance", 8.0f);
	}
}
