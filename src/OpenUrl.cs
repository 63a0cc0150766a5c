/*
 * Opens a URL, either looked up from urlKey as a localization term or using urlKey itself as the
 * address.
 */
using UnityEngine;
using I2.Loc;

public class OpenUrl : MonoBehaviour {
	public string urlKey;

	public void OpenTheUrl()
	{
		Application.OpenURL (ScriptLocalization.Get(urlKey));
	}

	public void OpenTheUrlDirect()
	{
		Application.OpenURL (urlKey);
	}
}
