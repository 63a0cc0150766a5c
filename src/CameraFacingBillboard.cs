using UnityEngine;

/// <summary>
/// Turns the object to match the main camera's facing and up direction each frame.
/// </summary>
public class CameraFacingBillboard : MonoBehaviour 
{
	private	Camera m_Camera;
	
	void Start()
	{
		m_Camera = Camera.main;
	}

	void Update()
	{
		transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.back,
		                 m_Camera.transform.rotation * Vector3.up);
	}
}
