/*
 * Switches the current language to the configured one when it exists in the localization data,
 * then has Control store the choice.
 */
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    [AddComponentMenu("I2/Localization/SetLanguage")]
	public class SetLanguage : MonoBehaviour 
	{
		public string _Language;

		void OnClick()
		{
			ApplyLanguage();
		}

		public void ApplyLanguage()
		{
            if (LocalizationManager.HasLanguage(_Language, true, true))
            {
                LocalizationManager.CurrentLanguage = _Language;
                Control.instance.StoreCurrentLanguage();
            }
        }
	}
}
