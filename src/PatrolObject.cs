using UnityEngine;

/// <summary>
/// The two ends of a patrol unit's path; it sits on the patrol unit.
/// </summary>
public class PatrolObject : MonoBehaviour
{
	public GameObject patrolStart;
	public GameObject patrolEnd;
}
