/// <summary>
/// The solution path for one of the active level's objectives; objective is None when the level
/// has no solution for it.
/// </summary>
[System.Serializable]
public class LevelObjectiveSolution
{
	public LevelObjectiveType objective;
	public SolutionHandler solution;
}
