/*
 * Opens a store link for the current platform. iPhone is checked first, then Kindle, and every
 * other platform gets the Google link.
 */
using UnityEngine;

public class FancyCAtsUrl : MonoBehaviour {

	public string AmazonLink;
	public string GoogleLink;
	public string AppleLink;

	public void OpenURL()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			Application.OpenURL (AppleLink);
		}
		else if (Control.instance.PlatformIsKindle ()) 
		{
			Application.OpenURL (AmazonLink);
		} 
		else 
		{
			Application.OpenURL (GoogleLink);
		}
	}
}
