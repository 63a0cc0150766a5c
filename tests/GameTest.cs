using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game from the start (the host's scenes on a fresh save folder, after the
/// engine stand-in's reset) with the host's typed commands.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	protected readonly GameHost game;

	protected GameTest()
	{
		game = new GameHost(saveFolder);
		Application.persistentDataPath = saveFolder;
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		if (Directory.Exists(saveFolder))
		{
			Directory.Delete(saveFolder, true);
		}
	}

	protected void Boot(int seed = 0)
	{
		game.Boot(seed);
	}

	protected void Play(params string[] commands)
	{
		foreach (string command in commands)
		{
			game.Command(command);
		}
	}

	/// <summary>
	/// Starts a level of the first page from the main menu's level select.
	/// </summary>
	protected void StartLevel(int number)
	{
		Play("click LevelSelectButton", "click Level" + number + "Button");
	}

	/// <summary>
	/// Writes progress into the save before the game boots, as earlier play would have.
	/// </summary>
	protected static void SaveBeforeBoot<T>(SaveId group, string key, T value)
	{
		ES2.Save(value, DataStore.GetBaseIdentifier(group) + key);
	}

	protected static void CompleteLevelsBeforeBoot(int stars, params string[] levelNames)
	{
		foreach (string levelName in levelNames)
		{
			for (int goal = 0; goal < stars; goal++)
			{
				SaveBeforeBoot(SaveId.Levels, levelName + "Goal" + goal, true);
			}
		}
	}

	protected string Pug
	{
		get { return game.CellOf(UnitManager.instance.GetPlayerUnit()); }
	}

	protected static string FsmState
	{
		get { return Control.instance.gameflowFSM.ActiveStateName; }
	}

	protected static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	protected static string TextOf(string name)
	{
		return GameObject.Find(name).GetComponentInChildren<Text>().text;
	}

	protected static bool Pressable(string buttonName)
	{
		GameObject button = GameObject.Find(buttonName);
		return button && button.GetComponent<Button>().interactable && button.GetComponent<Button>().enabled;
	}
}
