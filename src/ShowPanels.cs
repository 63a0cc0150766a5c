using UnityEngine;

/// <summary>
/// Panel switches that sit on the UI root.
/// </summary>
public class ShowPanels : MonoBehaviour
{
	public GameObject bustedPanel;

	public void HideBustedPanel()
	{
		bustedPanel.SetActive(false);
	}
}
