/*
 * Turns the text files in the Data folder beside the program into game objects. ReadLevels splits
 * levels.txt into named blocks of grid rows and keyword lines. BuildLevel reads a block's keyword
 * lines first (objectives, facings, hint, solutions), then its grid, making a tile per non-blank
 * cell plus what the glyph stands for, all under an inactive root with LevelData. TilePosition and
 * GridCell convert between cells and world positions. BuildCharacters reads characters.txt into
 * CharacterObject assets, each with its own prefab.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads the levels and characters from host/Data and builds their objects: each level's layout
/// under a LevelData root, each character's prefab and its CharacterObject.
/// </summary>
public static class LevelBuilder
{
	/// <summary>
	/// Distance between neighbouring cell centres in world units. UnitHeight is the y at which
	/// units, pickups and markers stand above the tiles.
	/// </summary>
	public const float TileSize = 1.25f;
	public const float UnitHeight = 0.5f;

	public class LevelText
	{
		public string name;
		public List<string> rows = new List<string>();
		public List<string> lines = new List<string>();
	}

	static string DataPath(string file)
	{
		return Path.Combine(AppContext.BaseDirectory, "Data", file);
	}

	public static List<LevelText> ReadLevels()
	{
		List<LevelText> levels = new List<LevelText>();
		LevelText level = null;
		foreach (string rawLine in File.ReadAllLines(DataPath("levels.txt")))
		{
			// Trailing spaces are trimmed, so a row ends at its last non-blank cell and rows can
			// differ in length.
			string line = rawLine.TrimEnd();
			// Lines before the first "level NAME" header are ignored. A comment needs "# " with
			// the space, so a fence row such as "##" stays a row.
			if (line.StartsWith("level "))
			{
				level = new LevelText { name = line.Substring(6).Trim() };
				levels.Add(level);
			}
			else if (level != null && line.Length > 0 && !line.StartsWith("# "))
			{
				// A keyword line starts with a letter and holds a space, like "face 2,3 left". A
				// grid row that starts with a letter and holds a space is also taken as a keyword
				// line.
				if (char.IsLetter(line[0]) && line.Contains(" "))
				{
					level.lines.Add(line);
				}
				else
				{
					level.rows.Add(line);
				}
			}
		}
		return levels;
	}

	public static Vector3 TilePosition(LevelText level, int row, int col, float height = 0f)
	{
		// Row 0, the top line of the text, gets the largest x, and columns run toward -z. With
		// four rows, cell 0,2 lands at x 3.75, z -2.5.
		return new Vector3((level.rows.Count - 1 - row) * TileSize, height, -col * TileSize);
	}

	public static void GridCell(LevelText level, Vector3 position, out int row, out int col)
	{
		// This is the inverse of TilePosition with rounding, so anything within half a tile of a
		// centre maps to that cell. With four rows, x 3.75 gives row 0 and z -2.5 gives column 2.
		row = level.rows.Count - 1 - Mathf.RoundToInt(position.x / TileSize);
		col = Mathf.RoundToInt(-position.z / TileSize);
	}

	static Quaternion Facing(string direction)
	{
		// "down", an unknown word, and the null a cop gets without a face line all face -x.
		switch (direction)
		{
		case "up": return Quaternion.LookRotation(Vector3.right);
		case "left": return Quaternion.LookRotation(Vector3.forward);
		case "right": return Quaternion.LookRotation(Vector3.back);
		default: return Quaternion.LookRotation(Vector3.left);
		}
	}

	static void Cell(string text, out int row, out int col)
	{
		string[] parts = text.Split(',');
		row = int.Parse(parts[0]);
		col = int.Parse(parts[1]);
	}

	public static LevelData BuildLevel(LevelText text, Transform parent)
	{
		GameObject root = Build.Obj(text.name, parent, false);
		LevelData level = root.AddComponent<LevelData>();
		Dictionary<string, string> facings = new Dictionary<string, string>();
		// All keyword lines are read before the grid, so the last hint line applies to every '?'
		// cell, and a level with no hint line uses this default.
		string hint = "Hint_001";

		foreach (string line in text.lines)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words[0] == "objectives")
			{
				for (int i = 1; i < words.Length; i++)
				{
					string[] objective = words[i].Split(':');
					level.objectives.Add((LevelObjectiveType)Enum.Parse(typeof(LevelObjectiveType), objective[0]));
					// "Name:5" stores a move count of 5 and a bare "Name" stores 0, which keeps
					// objectiveMoves aligned index by index with objectives.
					level.objectiveMoves.Add(objective.Length > 1 ? int.Parse(objective[1]) : 0);
				}
			}
			else if (words[0] == "face")
			{
				// Keyed by the "row,col" text as written and matched against row + "," + col, so
				// "02,3" would not match cell 2,3.
				facings[words[1]] = words[2];
			}
			else if (words[0] == "hint")
			{
				hint = words[1];
			}
			else if (words[0] == "solution")
			{
				// "solution NAME r,c r,c ..." makes one trigger point per listed cell, tagged
				// SolutionObject at unit height, under a handler for that objective.
				SolutionHandler solution = Build.Add<SolutionHandler>("Solution_" + words[1], root.transform);
				solution.levelObjectiveSolution = (LevelObjectiveType)Enum.Parse(typeof(LevelObjectiveType), words[1]);
				for (int i = 2; i < words.Length; i++)
				{
					int row, col;
					Cell(words[i], out row, out col);
					GameObject point = Build.Obj("Point_" + words[i], solution.transform, TilePosition(text, row, col, UnitHeight));
					point.tag = "SolutionObject";
					Build.Box(point, new Vector3(0.5f, 0.5f, 0.5f), true);
					SolutionObjectHelper helper = point.AddComponent<SolutionObjectHelper>();
					helper.objective = solution.levelObjectiveSolution;
					helper.autoIncrementNumber = true;
				}
			}
		}

		// One end is shared by all patrols: the last 'p' in reading order, or the origin when the
		// level has none.
		Vector3 patrolEnd = Vector3.zero;
		List<AiPatrolUnit> patrols = new List<AiPatrolUnit>();

		for (int row = 0; row < text.rows.Count; row++)
		{
			for (int col = 0; col < text.rows[row].Length; col++)
			{
				char glyph = text.rows[row][col];
				if (glyph == '_' || glyph == ' ')
				{
					continue;
				}

				string cellName = row + "_" + col;
				Vector3 ground = TilePosition(text, row, col);
				Vector3 above = TilePosition(text, row, col, UnitHeight);

				GameObject tile = Build.Obj("Tile_" + cellName, root.transform, ground);
				tile.tag = glyph == 's' ? "tile_sandpit" : "tile";
				Build.Box(tile, new Vector3(TileSize, 0.2f, TileSize));

				switch (glyph)
				{
				case '#':
					GameObject fence = Build.Obj("Fence_" + cellName, root.transform, above);
					fence.tag = "blocker";
					Build.Box(fence, Vector3.one);
					break;
				case 's':
					tile.name = "Sandpit_" + cellName;
					SandpitTile sandpit = tile.AddComponent<SandpitTile>();
					sandpit.preDigArt = Build.Obj("SandMound", tile.transform);
					sandpit.postDigArt = Build.Obj("DugHole", tile.transform);
					break;
				case 'S':
					level.playerStart = Build.Obj("PlayerStart", root.transform, above).transform;
					break;
				case 'G':
					level.goalTile = tile.transform;
					GoalTilePugPlacer placer = tile.AddComponent<GoalTilePugPlacer>();
					// Two party spots sit 0.4 to each side along z, raised to unit height, on the
					// goal tile.
					placer.pugSpawnLocations.Add(Build.Obj("PartyPugSpot_1", tile.transform, new Vector3(0f, UnitHeight, 0.4f)).transform);
					placer.pugSpawnLocations.Add(Build.Obj("PartyPugSpot_2", tile.transform, new Vector3(0f, UnitHeight, -0.4f)).transform);
					break;
				case 'o':
					Build.Obj("Coin_" + cellName, root.transform, above).tag = "Coin";
					break;
				case 'K':
				case 'F':
				case 'D':
					PowerupType powerup = glyph == 'K' ? PowerupType.Key : glyph == 'F' ? PowerupType.FenceJump : PowerupType.DoubleMove;
					Build.Obj(powerup + "_" + cellName, root.transform, above).tag = "Powerup_" + powerup;
					break;
				case '?':
					GameObject hintObject = Build.Obj("HelpHint_" + cellName, root.transform, above);
					hintObject.tag = "Hint";
					Build.Box(hintObject, Vector3.one, true);
					HelpHintSystem helpHint = hintObject.AddComponent<HelpHintSystem>();
					helpHint.helpHint = (HelpHint)Enum.Parse(typeof(HelpHint), hint);
					helpHint.questionMark = Build.Obj("QuestionMark", hintObject.transform);
					break;
				case 'p':
					patrolEnd = above;
					break;
				case 'C':
				case 'A':
				case 'R':
				case 'P':
					string facing;
					// A cop without a face line gets null here, which Facing turns into down.
					facings.TryGetValue(row + "," + col, out facing);
					GameObject cop = Build.Obj("Cop_" + glyph + "_" + cellName, root.transform, above);
					cop.transform.rotation = Facing(facing);
					cop.tag = "unit";
					Build.Box(cop, new Vector3(0.8f, 0.8f, 0.8f));
					cop.AddComponent<Animator>();
					cop.AddComponent<CameraObjectOfInterest>();
					if (glyph == 'C') cop.AddComponent<AiChaseUnit>();
					if (glyph == 'A') cop.AddComponent<AiGrabUnit>();
					if (glyph == 'R') cop.AddComponent<AiRotateUnit>();
					// Patrol paths wait until the whole grid is read, because the 'p' cell may
					// come after the cop.
					if (glyph == 'P') patrols.Add(cop.AddComponent<AiPatrolUnit>());
					break;
				}
			}
		}

		foreach (AiPatrolUnit patrol in patrols)
		{
			PatrolObject path = patrol.gameObject.AddComponent<PatrolObject>();
			path.patrolStart = Build.Obj("PatrolStart", root.transform, patrol.transform.position);
			path.patrolEnd = Build.Obj("PatrolEnd", root.transform, patrolEnd);
		}

		return level;
	}

	/// <summary>
	/// A character's prefab: the unit with its collider, logic and camera interest, and a model
	/// child whose animator plays the pug's animations.
	/// </summary>
	static GameObject BuildCharacterPrefab(string type, Transform prefabs)
	{
		GameObject unit = Build.Obj("Unit_" + type, prefabs);
		unit.tag = "unit";
		Build.Box(unit, new Vector3(0.8f, 0.8f, 0.8f));
		unit.AddComponent<FootstepAudio>();
		unit.AddComponent<PlayerUnit>();
		unit.AddComponent<BounceObject>().StartBouncing = false;
		unit.AddComponent<CameraObjectOfInterest>().isPlayerPug = true;

		GameObject model = Build.Obj("Model", unit.transform);
		model.AddComponent<MeshRenderer>();
		Animator animator = model.AddComponent<Animator>();
		// Each state gets a one-second clip. Each trigger below names the state it leads to, so
		// MoveStart plays Hop.
		foreach (string state in new[] { "Empty", "Idle", "Hop", "LevelStartJump", "Celebrate", "Dig", "Unlocked" })
		{
			animator.AddState(state, Build.Clip(1f));
		}
		animator.AddTrigger("MoveStart", "Hop");
		animator.AddTrigger("LevelStart", "LevelStartJump");
		animator.AddTrigger("LevelHasBeenWon", "Celebrate");
		animator.AddTrigger("Dig", "Dig");
		model.AddComponent<IdleAnim>();
		Build.Add<Projector>("BlobShadow", unit.transform);
		return unit;
	}

	public static List<CharacterObject> BuildCharacters(Transform prefabs, List<CharacterObject> safeEarly)
	{
		List<CharacterObject> characters = new List<CharacterObject>();
		foreach (string line in File.ReadAllLines(DataPath("characters.txt")))
		{
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}

			// The words are name, unlock condition, collectible, count, age, rarity and a yes/no.
			// The count is read only for Collectible or LevelsWithThreeStars, but the word must
			// still be there, since age is read from the word after it.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			CharacterObject character = ScriptableObject.CreateInstance<CharacterObject>();
			character.name = words[0];
			character.character = (CharType)Enum.Parse(typeof(CharType), words[0]);
			character.unlockCondition = (CharUnlockCondition)Enum.Parse(typeof(CharUnlockCondition), words[1]);
			character.collectilbeNeededToUnlock = (CollectibleType)Enum.Parse(typeof(CollectibleType), words[2]);
			if (character.unlockCondition == CharUnlockCondition.Collectible)
			{
				character.numberOfCollectibleNeeded = int.Parse(words[3]);
			}
			else if (character.unlockCondition == CharUnlockCondition.LevelsWithThreeStars)
			{
				character.numberOfThreeStarLevelsNeeded = int.Parse(words[3]);
			}
			character.charAge = int.Parse(words[4]);
			character.rareLevel = (Rarity)Enum.Parse(typeof(Rarity), words[5]);
			character.charPrefab = BuildCharacterPrefab(words[0], prefabs);
			characters.Add(character);
			// "yes" also adds the character to the caller's safeEarly list; the character is in
			// the returned list either way.
			if (words[6] == "yes")
			{
				safeEarly.Add(character);
			}
		}
		return characters;
	}
}
