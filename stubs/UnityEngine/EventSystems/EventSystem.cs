// Stand-in for the Unity engine's UI event system components: a plain replacement written from what the
// game's scripts call, so the game's logic can run without the engine. They only hold their values.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }

    public class StandaloneInputModule : MonoBehaviour
    {
        public bool forceModuleActive { get; set; }
    }
}
