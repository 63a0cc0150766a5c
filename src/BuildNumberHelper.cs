/*
 * Writes Control's bundleBuild value into a UI text each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0168 // variable declared but not used.

public class BuildNumberHelper : MonoBehaviour 
{
	public Text buildNumberText;
	
	private void OnEnable()
	{
		buildNumberText.text = Control.instance.bundleBuild.ToString();
	}
}
