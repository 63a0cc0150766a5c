/*
 * Holds the objective type that SolutionObjectHelper children copy in their Start; it defaults to
 * LevelComplete.
 */
using UnityEngine;

public class SolutionHandler : MonoBehaviour {

	public LevelObjectiveType levelObjectiveSolution = LevelObjectiveType.LevelComplete;
}
