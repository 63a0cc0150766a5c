using UnityEngine;

public class ToggleCameraFilter : MonoBehaviour {

	public Colorful.Vintage.InstragramFilter filter;

	void Start () {
		CameraSmoothLookAt.instance.SetNewScreenFilter (filter);
	}

	void OnDestroy () { 
		CameraSmoothLookAt.instance.ResetScreenFilter();
	}

	void OnDisable () {
		CameraSmoothLookAt.instance.ResetScreenFilter();
	}
}
