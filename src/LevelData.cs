/*
 * Holds one level's objectives, move limits and star flags. Each flag is saved under the Levels
 * base identifier plus the level object's name plus a suffix, so two levels with the same name
 * would share saved stars. LoadSavedProgress must run before the stars are read, or saved ones
 * read as false.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

public enum LevelObjectiveType
{
	None,
	LevelComplete,
	Moves
}

/// <summary>
/// One level: its layout lies under this object, with three objectives (a star each) whose
/// completion is saved by level name.
/// </summary>
public class LevelData : MonoBehaviour
{
	public Transform playerStart;
	public Transform goalTile;

	public List<LevelObjectiveType> objectives = new List<LevelObjectiveType>();
	/// <summary>
	/// The most moves allowed by each Moves objective, by objective index.
	/// </summary>
	public List<int> objectiveMoves = new List<int>();

	public bool hasShownDoubleCoinsForThreeStars;

	/// <summary>
	/// Exactly three goal slots; an index outside 0 to 2 throws in the goal getter and setter.
	/// </summary>
	bool[] goalsComplete = new bool[3];

	string GetSavePath(string id)
	{
		// Example: level Level1 and id Goal0 give the base identifier followed by Level1Goal0.
		return DataStore.GetBaseIdentifier(SaveId.Levels) + name + id;
	}

	public void LoadSavedProgress()
	{
		for (int i = 0; i < goalsComplete.Length; i++)
		{
			if (ES2.Exists(GetSavePath("Goal" + i)))
			{
				goalsComplete[i] = ES2.Load<bool>(GetSavePath("Goal" + i));
			}
		}

		if (ES2.Exists(GetSavePath("DoubleCoinsShown")))
		{
			hasShownDoubleCoinsForThreeStars = ES2.Load<bool>(GetSavePath("DoubleCoinsShown"));
		}
	}

	public string GetLevelName()
	{
		return name;
	}

	public LevelObjectiveType GetLevelGoal(int index)
	{
		// An index past the objectives list gives None rather than throwing.
		return index < objectives.Count ? objectives[index] : LevelObjectiveType.None;
	}

	public int GetObjectiveMoves(int index)
	{
		return index < objectiveMoves.Count ? objectiveMoves[index] : 0;
	}

	public bool DoesCurrentLevelHaveObjective(LevelObjectiveType objective)
	{
		return objectives.Contains(objective);
	}

	public string GetLevelObjectiveName(int index)
	{
		return ScriptLocalization.Get("Objective" + GetLevelGoal(index));
	}

	public string GetLevelObjectiveDesc(int index)
	{
		// Example: a Moves objective of 12 looks up ObjectiveMovesDesc and puts 12 in place of
		// {[VALUE]}.
		return ScriptLocalization.Get("Objective" + GetLevelGoal(index) + "Desc").Replace("{[VALUE]}", GetObjectiveMoves(index).ToString());
	}

	public bool IsLevelGoalComplete(int index)
	{
		return goalsComplete[index];
	}

	/// <summary>
	/// A star once won is kept.
	/// </summary>
	public void SetLevelGoalComplete(int index)
	{
		goalsComplete[index] = true;
		ES2.Save(true, GetSavePath("Goal" + index));
	}

	public int GetLevelStars()
	{
		int stars = 0;
		for (int i = 0; i < goalsComplete.Length; i++)
		{
			if (goalsComplete[i])
			{
				stars++;
			}
		}
		return stars;
	}

	public bool IsLevelCompleted()
	{
		// One star from any objective marks the level as completed.
		return GetLevelStars() > 0;
	}

	public bool HasDoubleCointPromtBeenShown()
	{
		return hasShownDoubleCoinsForThreeStars;
	}

	public void SetDoubleCointPromtBeenShown()
	{
		hasShownDoubleCoinsForThreeStars = true;
		ES2.Save(hasShownDoubleCoinsForThreeStars, GetSavePath("DoubleCoinsShown"));
	}
}
