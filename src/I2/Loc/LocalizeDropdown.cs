/*
 * Fills a sibling Dropdown's options with translations of a list of terms. It rebuilds them when
 * the component starts, when it is re-enabled, and when the localization manager raises its
 * localize event. Start subscribes the handler and OnDestroy unsubscribes it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace I2.Loc
{
    [AddComponentMenu("I2/Localization/Localize Dropdown")]
    public class LocalizeDropdown : MonoBehaviour 
    {
        /// <summary>
        /// Terms are translated in order, and each becomes one option, so option index i matches
        /// term i.
        /// </summary>
        public List<string> _Terms = new List<string>();

        public LocalizeDropdown()
        {
        }

        public void Start()
        {
            LocalizationManager.OnLocalizeEvent += OnLocalize;
            OnLocalize();
        }

        public void OnDestroy()
        {
            LocalizationManager.OnLocalizeEvent -= OnLocalize;
        }

        void OnEnable () { OnLocalize(); }


        public void OnLocalize()
        {
            // Skips work while inactive; OnEnable runs the refresh again when the object returns.
            if (!enabled || gameObject==null || !gameObject.activeInHierarchy)
                return;

            if (string.IsNullOrEmpty (LocalizationManager.CurrentLanguage))
                return;
            
            UpdateLocalization();
        }

        public void UpdateLocalization ()
        {
            Dropdown text = GetComponent<Dropdown>();

            if (text == null)
                return;

            // Clearing first keeps the option count equal to the term count on every refresh.
            text.options.Clear();

            foreach (string Term in _Terms)
            {
                string translation = LocalizationManager.GetTermTranslation(Term);
                text.options.Add(new Dropdown.OptionData(translation));
            }

            text.RefreshShownValue ();
        }
    }
}
