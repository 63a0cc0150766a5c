/*
 * Reports this menu object's enabling and disabling to ActiveMenuManager under its element tag,
 * and on disable can also store it as the last screen. An Empty element logs a warning and pauses
 * the editor instead of reporting.
 */
using UnityEngine;

public class UiElementTracker : MonoBehaviour {

	public UiMenuElements element;

	public bool StoreLastScreen = false;

	void OnEnable()
	{
		if (element == UiMenuElements.Empty)
		{
			Debug.LogWarning(this.gameObject.name + " Setting menu screen active when UiElementTracker's element is Empty");
			Debug.Break();
			return;
		}
		if (ActiveMenuManager.instance)
			ActiveMenuManager.instance.UiMenuElementActivated(element);
	}

	void OnDisable()
	{
		if (element == UiMenuElements.Empty)
		{
			Debug.LogWarning(this.gameObject.name + " Setting menu screen disabled when UiElementTracker's element is Empty");
			Debug.Break();
			return;
		}
		if (ActiveMenuManager.instance) 
			ActiveMenuManager.instance.UiMenuElementDisabled(element);

		if (this.StoreLastScreen && ActiveMenuManager.instance)
			ActiveMenuManager.instance.StoreLastScreen(element, gameObject);
	}
}
