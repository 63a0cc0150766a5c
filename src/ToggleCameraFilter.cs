/*
 * Applies its filter to the smooth-look-at camera while enabled, and resets the camera filter when
 * disabled or destroyed.
 */
using UnityEngine;

public class ToggleCameraFilter : MonoBehaviour {

	public Colorful.Vintage.InstragramFilter filter;

	void OnEnable () {
		CameraSmoothLookAt.instance.SetNewScreenFilter (filter);
	}

	void OnDestroy () { 
		CameraSmoothLookAt.instance.ResetScreenFilter();
	}

	void OnDisable () {
		CameraSmoothLookAt.instance.ResetScreenFilter();
	}
}
