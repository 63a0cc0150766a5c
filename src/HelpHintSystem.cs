/*
 * Shows a localized hint the first time a collider tagged unit enters this trigger. It hides the
 * question-mark marker and locates the hint panel under the UI object. It then fills the panel's
 * text with the string for helpHint and shows it with a sound event. Start logs configuration
 * problems but carries on.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;

public class HelpHintSystem : MonoBehaviour {

	public HelpHint helpHint;
	public GameObject questionMark;
	GameObject hintPanel;
	Dictionary<HelpHint,string> helpStringsDictionary = new Dictionary<HelpHint, string>();
	Text hintText;
	bool haveBeenActivated;

	void Start () {
		if (helpHint == HelpHint.None) {
			Debug.Log ("HelpHintSystem: helpHint == HelpHint.None");
		}
		if (questionMark == null) {
			Debug.Log ("HelpHintSystem: questionMark == null");
		}

		// Strings are resolved once here, so a language change after Start does not update this
		// component's hints. The map covers None and Hint_001 to Hint_021; any other helpHint
		// makes the lookup at show time throw.
		helpStringsDictionary.Add (HelpHint.None, ScriptLocalization.Get ("HintNone"));
		helpStringsDictionary.Add (HelpHint.Hint_001, ScriptLocalization.Get ("Hint001"));
		helpStringsDictionary.Add (HelpHint.Hint_002, ScriptLocalization.Get ("Hint002"));
		helpStringsDictionary.Add (HelpHint.Hint_003, ScriptLocalization.Get ("Hint003"));
		helpStringsDictionary.Add (HelpHint.Hint_004, ScriptLocalization.Get ("Hint004"));
		helpStringsDictionary.Add (HelpHint.Hint_005, ScriptLocalization.Get ("Hint005"));
		helpStringsDictionary.Add (HelpHint.Hint_006, ScriptLocalization.Get ("Hint006"));
		helpStringsDictionary.Add (HelpHint.Hint_007, ScriptLocalization.Get ("Hint007"));
		helpStringsDictionary.Add (HelpHint.Hint_008, ScriptLocalization.Get ("Hint008"));
		helpStringsDictionary.Add (HelpHint.Hint_009, ScriptLocalization.Get ("Hint009"));
		helpStringsDictionary.Add (HelpHint.Hint_010, ScriptLocalization.Get ("Hint010"));
		helpStringsDictionary.Add (HelpHint.Hint_011, ScriptLocalization.Get ("Hint011"));
		helpStringsDictionary.Add (HelpHint.Hint_012, ScriptLocalization.Get ("Hint012"));
		helpStringsDictionary.Add (HelpHint.Hint_013, ScriptLocalization.Get ("Hint013"));
		helpStringsDictionary.Add (HelpHint.Hint_014, ScriptLocalization.Get ("Hint014"));
		helpStringsDictionary.Add (HelpHint.Hint_015, ScriptLocalization.Get ("Hint015"));
		helpStringsDictionary.Add (HelpHint.Hint_016, ScriptLocalization.Get ("Hint016"));
		helpStringsDictionary.Add (HelpHint.Hint_017, ScriptLocalization.Get ("Hint017"));
		helpStringsDictionary.Add (HelpHint.Hint_018, ScriptLocalization.Get ("Hint018"));
		helpStringsDictionary.Add (HelpHint.Hint_019, ScriptLocalization.Get ("Hint019"));
		helpStringsDictionary.Add (HelpHint.Hint_020, ScriptLocalization.Get ("Hint020"));
		helpStringsDictionary.Add (HelpHint.Hint_021, ScriptLocalization.Get ("Hint021"));
	}

	void OnTriggerEnter(Collider other)
	{
		// Only a successful show sets this flag. The early returns for a missing panel or text
		// leave it false, so a later entry tries again.
		if (haveBeenActivated) {
			return;
		}
		if (other.gameObject.tag == "unit") {
			// The marker is hidden before the panel checks, so it stays hidden even if the panel
			// cannot be found.
			if (questionMark.activeSelf) {
				questionMark.SetActive (false);
			}
			// If "UI" is missing, Find returns null and this line throws; a missing child is left to
			// the null check below.
			Transform hintPanelTransform = GameObject.Find ("UI").transform.FindChild ("HelpHintanel");
			hintPanel = hintPanelTransform ? hintPanelTransform.gameObject : null;

			if (hintPanel == null) {
				Debug.Log ("HelpHintSystem: No hintPanel!");
				return;
			}

			// Passing true includes inactive children, which matters because the panel is still
			// inactive at this point.
			hintText = hintPanel.GetComponentInChildren<Text> (true);

			if (hintText == null) {
				Debug.Log ("HelpHintSystem: hintText == null");
				return;
			}

			AkSoundEngine.PostEvent (2981522829u, gameObject);

			hintText.text = helpStringsDictionary [helpHint];
			hintPanel.SetActive (true);
			haveBeenActivated = true;
		}
	}
}
