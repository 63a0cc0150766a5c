using UnityEngine;

/// <summary>
/// Marks the pause menu panel; LevelSelectCreator looks it up under the UI root.
/// </summary>
public class Pause : MonoBehaviour
{
}
