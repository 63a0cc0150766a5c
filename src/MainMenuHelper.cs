/*
 * On the first enable, shows a one-time IAP hint whose text comes from "IAPWarning" on Android and
 * "IAPWarningIOS" elsewhere. An ES2 flag keeps it to once across sessions, and every later enable
 * posts a sound event and returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuHelper : MonoBehaviour
{
	public GameObject iapHintPanel;
	public Text iapHintPanelText;

	private bool pastSplashScreens;

	void OnEnable()
	{
		if ( pastSplashScreens == false )
		{
			pastSplashScreens = true;
		}
		else
		{
			AkSoundEngine.PostEvent(128126596u,	this.gameObject);

			return;
		}

		bool isIAPWarningShown = false;
		if ( ES2.Exists(DataStore.GetBaseIdentifier (SaveId.GameData) + "HasSeenIAPMsg") == true)
		{
			isIAPWarningShown = ES2.Load<bool>(DataStore.GetBaseIdentifier (SaveId.GameData) + "HasSeenIAPMsg");
		}
		
		if ( isIAPWarningShown == false )
		{
			isIAPWarningShown = true;
			
			// Saved before the panel is shown, so it is not offered again.
			ES2.Save<bool>(isIAPWarningShown, DataStore.GetBaseIdentifier (SaveId.GameData) + "HasSeenIAPMsg");
			
			iapHintPanel.SetActive(true);
			
			if ( Application.platform == RuntimePlatform.Android )
			{
				iapHintPanelText.text = I2.Loc.ScriptLocalization.Get("IAPWarning");
			}
			else
			{
				iapHintPanelText.text = I2.Loc.ScriptLocalization.Get("IAPWarningIOS");
			}
		}
		else
		{
			iapHintPanel.SetActive(false);
		}
	}

	void OnDisable()
	{
	}
}
