using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level list and the active level (kept in the save), its goal, its moves and its objectives'
/// solution paths.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public static LevelManager instance;

	public delegate void OnLevelSolutionActivated ();
	public event OnLevelSolutionActivated OnLevelSolutionActivatedEvent;

	public List<LevelData> levels = new List<LevelData>();

	public bool loadingLevelComplete;
	public GameObject goalTileMarker;
	public int movesTakenOnCurrentLevelPlay;
	public int currentLevelMenuPage;

	/// <summary>
	/// One entry per objective of the active level, in objective order.
	/// </summary>
	public List<LevelObjectiveSolution> levelObjectiveSolutions = new List<LevelObjectiveSolution>();

	/// <summary>
	/// The scale of the solution point to step on next.
	/// </summary>
	public float nextSolutionPointScale = 1.5f;

	static string currentLevelId = "CurrentLevel";
	int currentLevelIndex;
	LevelData activeLevel;
	SolutionHandler activeSolution;

	void Awake ()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}

		for (int i = 0; i < levels.Count; i++)
		{
			levels[i].LoadSavedProgress();
		}

		if (ES2.Exists(DataStore.GetBaseIdentifier(SaveId.GameData) + currentLevelId))
		{
			currentLevelIndex = ES2.Load<int>(DataStore.GetBaseIdentifier(SaveId.GameData) + currentLevelId);
		}

		LoadLevel(levels[currentLevelIndex]);
	}

	/// <summary>
	/// Shows the new level's layout and hides the last one; a solution shown in the last level is
	/// dropped.
	/// </summary>
	public void LoadLevel(LevelData newLevel)
	{
		loadingLevelComplete = false;

		if (activeLevel != newLevel)
		{
			if (activeLevel)
			{
				activeLevel.gameObject.SetActive(false);
			}
			activeSolution = null;
		}

		activeLevel = newLevel;
		currentLevelIndex = levels.IndexOf(newLevel);
		ES2.Save(currentLevelIndex, DataStore.GetBaseIdentifier(SaveId.GameData) + currentLevelId);

		activeLevel.gameObject.SetActive(true);
		goalTileMarker = activeLevel.goalTile.gameObject;

		SetupLevelObjectiveSolutions();

		loadingLevelComplete = true;
	}

	void SetupLevelObjectiveSolutions()
	{
		SolutionHandler[] solutions = activeLevel.GetComponentsInChildren<SolutionHandler>(true);

		levelObjectiveSolutions.Clear();
		for (int i = 0; i < 3; i++)
		{
			LevelObjectiveSolution entry = new LevelObjectiveSolution();
			for (int j = 0; j < solutions.Length; j++)
			{
				if (solutions[j].levelObjectiveSolution == activeLevel.GetLevelGoal(i))
				{
					entry.objective = activeLevel.GetLevelGoal(i);
					entry.solution = solutions[j];
				}
			}
			levelObjectiveSolutions.Add(entry);
		}

		for (int i = 0; i < solutions.Length; i++)
		{
			solutions[i].gameObject.SetActive(solutions[i] == activeSolution);
		}
	}

	#region LEVELS
	public int TotalLevels()
	{
		return levels.Count;
	}

	public bool DoesLevelExistAtIndex(int index)
	{
		return index >= 0 && index < levels.Count;
	}

	public LevelData GetLevelData(int index)
	{
		return levels[index];
	}

	public int GetIndexOfCurrentLevel()
	{
		return currentLevelIndex;
	}

	public LevelData GetActiveLevel()
	{
		return activeLevel;
	}

	public string GetActiveLevelName()
	{
		return activeLevel.GetLevelName();
	}

	public Transform GetCurrrentLevelGoal()
	{
		return activeLevel.goalTile;
	}

	public bool HasPlayerReachedGoalTile()
	{
		return UnitHelper.IsUnitAtDestination(UnitManager.instance.GetPlayerUnit(), GetCurrrentLevelGoal().position);
	}

	/// <summary>
	/// Judges each objective of the won play and saves the new stars: LevelComplete is met by
	/// reaching the goal, Moves by taking at most its number of moves.
	/// </summary>
	public void SetCurrentLevelAsCompleted()
	{
		for (int i = 0; i < 3; i++)
		{
			if (!activeLevel.IsLevelGoalComplete(i) && IsObjectiveMet(i))
			{
				activeLevel.SetLevelGoalComplete(i);
			}
		}
	}

	bool IsObjectiveMet(int index)
	{
		switch (activeLevel.GetLevelGoal(index))
		{
		case LevelObjectiveType.LevelComplete:
			return true;
		case LevelObjectiveType.Moves:
			return movesTakenOnCurrentLevelPlay <= activeLevel.GetObjectiveMoves(index);
		default:
			return false;
		}
	}

	public int LevelsWithThreeStars()
	{
		int count = 0;
		for (int i = 0; i < levels.Count; i++)
		{
			if (levels[i].GetLevelStars() == 3)
			{
				count++;
			}
		}
		return count;
	}

	public bool AreAllLevelsComplete()
	{
		for (int i = 0; i < levels.Count; i++)
		{
			if (!levels[i].IsLevelCompleted())
			{
				return false;
			}
		}
		return true;
	}
	#endregion

	#region SOLUTIONS
	public void EnableSolutionForLevelObjective(LevelObjectiveType objective)
	{
		activeSolution = null;
		for (int i = 0; i < levelObjectiveSolutions.Count; i++)
		{
			if (levelObjectiveSolutions[i].objective == objective && levelObjectiveSolutions[i].solution)
			{
				activeSolution = levelObjectiveSolutions[i].solution;
			}
		}

		if (!activeSolution)
		{
			Debug.LogWarning("EnableSolutionForLevelObjective no solution in this level for " + objective);
			return;
		}

		ReactivateSolutionInCurrentLevel();

		if (OnLevelSolutionActivatedEvent != null)
		{
			OnLevelSolutionActivatedEvent();
		}
	}

	public bool HasSolutionBeenActivatedInCurrentLevel()
	{
		return activeSolution != null;
	}

	/// <summary>
	/// Shows every point of the active solution again, the first one highlighted.
	/// </summary>
	public void ReactivateSolutionInCurrentLevel()
	{
		for (int i = 0; i < levelObjectiveSolutions.Count; i++)
		{
			if (levelObjectiveSolutions[i].solution)
			{
				levelObjectiveSolutions[i].solution.gameObject.SetActive(levelObjectiveSolutions[i].solution == activeSolution);
			}
		}

		SolutionObjectHelper[] points = activeSolution.GetComponentsInChildren<SolutionObjectHelper>(true);
		for (int i = 0; i < points.Length; i++)
		{
			if (points[i].autoIncrementNumber)
			{
				points[i].number = i;
			}
			points[i].hit = false;
			points[i].SetScale(points[i].number == 0 ? nextSolutionPointScale : 1f);
			points[i].gameObject.SetActive(true);
		}
	}

	public void HideSolutionInCurrentLevel()
	{
		if (activeSolution)
		{
			activeSolution.gameObject.SetActive(false);
		}
		activeSolution = null;
	}

	public LevelObjectiveType GetActiveSolutionType()
	{
		return activeSolution ? activeSolution.levelObjectiveSolution : LevelObjectiveType.None;
	}

	/// <summary>
	/// A unit stepped on a solution point; the next point along the path is highlighted.
	/// </summary>
	public void OnSolutionPointHit(LevelObjectiveType objective, int number)
	{
		if (!activeSolution || objective != activeSolution.levelObjectiveSolution)
		{
			return;
		}

		foreach (SolutionObjectHelper point in activeSolution.GetComponentsInChildren<SolutionObjectHelper>(true))
		{
			if (point.number == number + 1)
			{
				point.SetScale(nextSolutionPointScale);
			}
		}
	}
	#endregion
}
