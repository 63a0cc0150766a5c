/*
 * Plays the game without a screen by turning typed text into the input the game reads, then
 * reporting what resulted. Boot resets the engine loop with a seed, sets the platform and save
 * path, reads the level texts, registers the scenes and adds the GameIni bootstrap. Command maps
 * each word to an axis press, a LeanTouch finger event, a button click, a focus change or a wait,
 * then advances SecondsPerCommand and returns Status. Show maps world positions back to cells
 * through LevelBuilder.GridCell to draw the active level. Status, Show and CellOf need Boot to
 * have run first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Lean;

/// <summary>
/// The start: boots the game (the scene builders, the bootstrap object with GameIni, the player
/// loop) and plays it with typed commands, each followed by two seconds of frames.
/// </summary>
public class GameHost
{
	/// <summary>
	/// Seconds of frames run after Boot and after each accepted command except show; an empty line,
	/// an unknown word or a failed click returns without advancing time.
	/// </summary>
	public const float SecondsPerCommand = 2f;

	readonly string saveFolder;
	/// <summary>
	/// Boot fills this from levels.txt. ActiveLevelText looks up the active level by name here, so
	/// it throws if called before Boot.
	/// </summary>
	List<LevelBuilder.LevelText> levelTexts;

	public GameHost(string saveFolder)
	{
		this.saveFolder = saveFolder;
	}

	public void Boot(int seed = 0, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		EngineLoop.Reset(seed);
		Application.platform = platform;
		Application.persistentDataPath = saveFolder;
		// These are the texts LevelBuilder builds levels from; they are kept here to map positions
		// to cells.
		levelTexts = LevelBuilder.ReadLevels();
		Scenes.Register();
		new GameObject("Bootstrap").AddComponent<GameIni>();
		EngineLoop.RunSeconds(SecondsPerCommand);
	}

	/// <summary>
	/// Runs one typed command; returns what it has to say (the view for "show", a status line
	/// otherwise).
	/// </summary>
	public string Command(string line)
	{
		// Runs of spaces are dropped, so "  wait   1.5 " gives ["wait", "1.5"]; any words after
		// the second are ignored.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return string.Empty;
		}

		// A missing argument becomes the empty string. "swipe" alone then goes right, while "tap"
		// or "wait" alone makes int.Parse or float.Parse throw a FormatException.
		string argument = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
		case "up":
		case "down":
		case "left":
		case "right":
			PressArrow(words[0]);
			break;
		case "swipe":
			Swipe(argument);
			break;
		case "tap":
			LeanTouch.RaiseFingerTap(new LeanFinger { TapCount = int.Parse(argument) });
			break;
		case "click":
			string problem = Click(argument);
			// When no pressable button is found, the reason is returned and no frames run.
			if (problem != null)
			{
				return problem;
			}
			break;
		case "focus":
			// Only the exact word "true" gives focus; any other word, or none, sends a loss of
			// focus.
			EngineLoop.SendApplicationFocus(argument == "true");
			break;
		case "wait":
			// The invariant culture makes "1.5" parse the same under any locale. The usual two
			// seconds still follow, so "wait 1" advances three seconds in all.
			EngineLoop.RunSeconds(float.Parse(argument, CultureInfo.InvariantCulture));
			break;
		case "show":
			return Show();
		default:
			return "unknown command: " + words[0] + " (up, down, left, right, swipe DIR, tap N, click BUTTON, focus true|false, wait SECONDS, show, quit)";
		}

		EngineLoop.RunSeconds(SecondsPerCommand);
		return Status();
	}

	void PressArrow(string direction)
	{
		string axis = direction == "up" || direction == "down" ? "Vertical" : "Horizontal";
		Input.SetAxis(axis, direction == "up" || direction == "right" ? 1f : -1f);
		// The axis is held for exactly one frame and then zeroed, so each command is a single
		// press. Up and right give +1; down and left give -1.
		EngineLoop.Frame();
		Input.SetAxis(axis, 0f);
	}

	void Swipe(string direction)
	{
		// Any word other than up, down or left, including none, swipes right; each swipe moves 50
		// units along one axis.
		Vector2 delta = direction == "up" ? new Vector2(0f, 50f)
			: direction == "down" ? new Vector2(0f, -50f)
			: direction == "left" ? new Vector2(-50f, 0f)
			: new Vector2(50f, 0f);
		LeanTouch.RaiseFingerDrag(new LeanFinger { ScaledDeltaScreenPosition = delta, SwipeDelta = delta });
		EngineLoop.Frame();
		LeanTouch.RaiseFingerUp(new LeanFinger());
	}

	/// <summary>
	/// Clicks an active, interactable button by name, as a touch on it would.
	/// </summary>
	string Click(string buttonName)
	{
		GameObject buttonObject = GameObject.Find(buttonName);
		// A name that finds no object, or finds an object without a Button, gives the "no active
		// button" message.
		Button button = buttonObject ? buttonObject.GetComponent<Button>() : null;
		if (!button)
		{
			return "no active button named " + buttonName;
		}
		if (!button.enabled || !button.interactable)
		{
			return buttonName + " can't be pressed now";
		}
		try
		{
			button.onClick.Invoke();
		}
		catch (Exception exception)
		{
			// As the engine does, a failing click handler is logged and the game goes on.
			Debug.LogException(exception);
		}
		// Null means the click went through, even when a handler threw, so Command goes on to run
		// its frames and report status.
		return null;
	}

	static string CellOf(LevelBuilder.LevelText level, Vector3 position)
	{
		int row, col;
		LevelBuilder.GridCell(level, position, out row, out col);
		return row + "," + col;
	}

	/// <summary>
	/// The "row,col" of the active level's grid where the object stands.
	/// </summary>
	public string CellOf(GameObject thing)
	{
		return CellOf(ActiveLevelText(), thing.transform.position);
	}

	LevelBuilder.LevelText ActiveLevelText()
	{
		// First throws if the active level's name is not among the texts read from levels.txt.
		return levelTexts.First(level => level.name == LevelManager.instance.GetActiveLevelName());
	}

	public string Status()
	{
		PlayerUnit pug = UnitManager.instance.GetPlayerUnitLogic();
		return string.Format("state {0} | level {1} | pug {2} | moves {3} | points {4} | screens {5}",
			Control.instance.gameState, LevelManager.instance.GetActiveLevelName(), CellOf(pug.gameObject),
			LevelManager.instance.movesTakenOnCurrentLevelPlay, PickupManager.instance.GetTotalPoints(), string.Join(",", ActiveScreens()));
	}

	IEnumerable<string> ActiveScreens()
	{
		foreach (UiMenuElements element in Enum.GetValues(typeof(UiMenuElements)))
		{
			if (ActiveMenuManager.instance.IsUiElementAcitve(element))
			{
				yield return element.ToString();
			}
		}
	}

	/// <summary>
	/// The game state, the level drawn as a grid with the pug (@) and the cops, and the active
	/// screens with their texts and buttons.
	/// </summary>
	public string Show()
	{
		StringBuilder view = new StringBuilder();
		LevelBuilder.LevelText level = ActiveLevelText();
		PlayerUnit pug = UnitManager.instance.GetPlayerUnitLogic();

		view.AppendLine(Status());
		view.AppendLine(string.Format("level index {0} | menu state {1} | character {2} | powerups {3}",
			LevelManager.instance.GetIndexOfCurrentLevel(), Control.instance.gameflowFSM.ActiveStateName,
			CharManager.instance.GetActiveChar().character, string.Join(",", pug.activePowerups)));

		// This builds the fixed layer from the text. '_' and space become blank; '#', 's' and 'G'
		// are kept; every other glyph becomes '.', because pickups, cops and the pug are drawn
		// below from live objects. The row "#So_" becomes "#.. ".
		char[][] grid = level.rows.Select(row => row.Select(glyph => "_ ".IndexOf(glyph) >= 0 ? ' ' : "#sG".IndexOf(glyph) >= 0 ? glyph : '.').ToArray()).ToArray();
		LevelData levelData = LevelManager.instance.GetActiveLevel();
		// Any item whose tag or name maps to no glyph gets '\0', which Place skips.
		foreach (Transform item in levelData.GetComponentsInChildren<Transform>())
		{
			char glyph = item.tag == "Coin" ? 'o' : item.tag == "Powerup_Key" ? 'K' : item.tag == "Powerup_FenceJump" ? 'F'
				: item.tag == "Powerup_DoubleMove" ? 'D' : item.tag == "SolutionObject" ? '*' : item.name == "QuestionMark" ? '?' : '\0';
			SandpitTile sandpit = item.GetComponent<SandpitTile>();
			// A dug sandpit is drawn as 'x' over the 's' from the text layer.
			if (sandpit && sandpit.HasBeenDug())
			{
				glyph = 'x';
			}
			Place(grid, level, item.position, glyph);
		}
		List<string> cops = new List<string>();
		foreach (GameObject cop in UnitManager.instance.aiUnits)
		{
			BaseUnit unit = cop.GetComponent<BaseUnit>();
			// The unit type's index in the name list picks the letter at the same index: AiChase
			// C, AiGrab A, AiPatrol P, AiRotate R. These are the glyphs the level text uses for
			// those cops.
			Place(grid, level, cop.transform.position, "CAPR"["AiChase AiGrab AiPatrol AiRotate".Split(' ').ToList().IndexOf(unit.unitType.ToString())]);
			cops.Add(unit.unitType + " " + CellOf(level, cop.transform.position) + " facing " + FacingName(cop.transform.forward));
		}
		Place(grid, level, pug.transform.position, '@');
		foreach (char[] row in grid)
		{
			view.AppendLine("  " + new string(row));
		}
		if (cops.Count > 0)
		{
			view.AppendLine("cops: " + string.Join("; ", cops));
		}

		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
		{
			// A text is listed when it is enabled, non-empty and under the "UI" root. A Caption
			// inside a Button is left out, because ButtonView reports it.
			if (text.enabled && !string.IsNullOrEmpty(text.text) && text.transform.root.name == "UI" && !(text.name == "Caption" && text.GetComponentInParent<Button>()))
			{
				view.AppendLine("  " + text.transform.parent.name + "/" + text.name + ": " + text.text);
			}
		}
		IEnumerable<string> buttons = UnityEngine.Object.FindObjectsOfType<Button>()
			.Where(button => button.enabled && button.transform.root.name == "UI")
			.Select(ButtonView);
		view.Append("buttons: " + string.Join(", ", buttons));
		return view.ToString();
	}

	/// <summary>
	/// A button's name with what the game wrote on it: its caption, a level's stars and coin badge,
	/// and whether it can't be pressed.
	/// </summary>
	static string ButtonView(Button button)
	{
		string view = button.name;
		Transform caption = button.transform.Find("Caption");
		string captionText = caption ? caption.GetComponent<Text>().text : null;
		// The caption is shown only when the game changed it. Build.Btn captions PlayButton
		// "Play", so an untouched PlayButton is listed by its name alone.
		if (caption && captionText != button.name.Replace("Button", string.Empty))
		{
			view += " \"" + captionText + "\"";
		}
		LevelSelectCreator levelSelect = button.GetComponentInParent<LevelSelectCreator>();
		if (levelSelect && levelSelect.levelSelectButtons.Contains(button))
		{
			// Stars are the Star_ images whose colour equals the level select's starOn; a button
			// with two lit stars reads "Level3Button 2 stars".
			view += " " + button.GetComponentsInChildren<Image>().Count(image => image.name.StartsWith("Star_") && image.color.Equals(levelSelect.starOn)) + " stars";
		}
		Transform coin = button.transform.Find("Coin");
		if (coin && coin.gameObject.activeSelf)
		{
			view += " coin badge";
		}
		return button.interactable ? view : view + " (can't be pressed)";
	}

	static void Place(char[][] grid, LevelBuilder.LevelText level, Vector3 position, char glyph)
	{
		int row, col;
		LevelBuilder.GridCell(level, position, out row, out col);
		// Glyph '\0' and cells outside the grid are skipped. Each row's own length is checked,
		// because text rows can differ in length.
		if (glyph != '\0' && row >= 0 && row < grid.Length && col >= 0 && col < grid[row].Length)
		{
			grid[row][col] = glyph;
		}
	}

	static string FacingName(Vector3 forward)
	{
		// This is the inverse of LevelBuilder.Facing: +x is up, -x down, +z left and -z right.
		// When x and z have equal size, the z branch decides.
		if (Mathf.Abs(forward.x) > Mathf.Abs(forward.z))
		{
			return forward.x > 0 ? "up" : "down";
		}
		return forward.z > 0 ? "left" : "right";
	}
}
