using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemChecker : MonoBehaviour
{
	void OnLevelWasLoaded()
	{
		// Fix for issue where Event System can sometimes be disabled when scene is reset (but is valid when clicked on)
		if ( FindObjectOfType<EventSystem>() == null )
		{
			// Create object and add components
			GameObject go = new GameObject("EventSystem");
			go.AddComponent<EventSystem>();
			go.AddComponent<StandaloneInputModule>().forceModuleActive = true;
		}
	}
}
