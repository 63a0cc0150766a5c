using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the player unit, spawned from the active character's prefab, and the active level's AI
/// units, which live in the level's layout and go back to their start tiles for every round.
/// </summary>
public class UnitManager : MonoBehaviour
{
	public static UnitManager instance;

	public GameObject playerUnitPrefab;
	public List<GameObject> aiUnits = new List<GameObject>();

	GameObject playerUnit;
	Dictionary<GameObject, Vector3> aiStartPositions = new Dictionary<GameObject, Vector3>();
	Dictionary<GameObject, Quaternion> aiStartRotations = new Dictionary<GameObject, Quaternion>();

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
	}

	void Start ()
	{
		// CharManager sets the first character's prefab while it wakes up; the saved character
		// takes over here.
		UpdatePlayerUnitPrefab(CharManager.instance.GetPrefabForActiveChar());
	}

	/// <summary>
	/// The unit is spawned when its prefab changes, so its Start has run before the next round is
	/// set up.
	/// </summary>
	public void UpdatePlayerUnitPrefab(GameObject prefab)
	{
		if (prefab == playerUnitPrefab && playerUnit)
		{
			return;
		}

		playerUnitPrefab = prefab;
		UpdatePlayerUnit();
	}

	/// <summary>
	/// Swaps the player unit for one spawned from the current prefab, in the same place and with
	/// the same powerups and tile.
	/// </summary>
	public void UpdatePlayerUnit()
	{
		GameObject oldUnit = playerUnit;

		if (!oldUnit)
		{
			playerUnit = Instantiate(playerUnitPrefab);
			return;
		}

		playerUnit = Instantiate(playerUnitPrefab, oldUnit.transform.position, oldUnit.transform.rotation);

		PlayerUnit oldLogic = oldUnit.GetComponent<PlayerUnit>();
		PlayerUnit newLogic = playerUnit.GetComponent<PlayerUnit>();
		newLogic.activePowerups.AddRange(oldLogic.activePowerups);
		newLogic.maxTurns = oldLogic.maxTurns;
		newLogic.currentTileType = oldLogic.currentTileType;
		newLogic.beenInSandpit = oldLogic.beenInSandpit;
		newLogic.lerpDestination = oldLogic.transform.position;

		Destroy(oldUnit);
	}

	public void SetupUnitsForCurrentLevel()
	{
		LevelData level = LevelManager.instance.GetActiveLevel();

		PlayerUnit player = GetPlayerUnitLogic();
		playerUnit.transform.position = level.playerStart.position;
		playerUnit.transform.rotation = level.playerStart.rotation;
		player.ResetStartOfLevel();
		player.ResetAfterTurn();
		player.lerpDestination = level.playerStart.position;
		player.currentTileType = UnitHelper.IsDestinationTileValid(level.playerStart.position);
		player.ResetAnimation();

		aiUnits.Clear();
		foreach (BaseUnit unit in level.GetComponentsInChildren<BaseUnit>(true))
		{
			// The party pugs on the goal tile are player units too; only the cops take turns.
			if (unit.unitType == UnitType.Player)
			{
				continue;
			}

			GameObject aiUnit = unit.gameObject;
			if (!aiStartPositions.ContainsKey(aiUnit))
			{
				aiStartPositions[aiUnit] = aiUnit.transform.position;
				aiStartRotations[aiUnit] = aiUnit.transform.rotation;
			}

			aiUnit.transform.position = aiStartPositions[aiUnit];
			aiUnit.transform.rotation = aiStartRotations[aiUnit];
			aiUnit.SetActive(true);

			unit.ResetStartOfLevel();
			unit.ResetAfterTurn();
			unit.lerpDestination = aiUnit.transform.position;

			if (unit.unitType == UnitType.AiPatrol)
			{
				aiUnit.GetComponent<AiPatrolUnit>().SetUnitPatrolPathData(aiUnit.GetComponent<PatrolObject>());
			}

			aiUnits.Add(aiUnit);
		}
	}

	public void HideAllAiUnits()
	{
		for (int i = 0; i < aiUnits.Count; i++)
		{
			aiUnits[i].SetActive(false);
		}
	}

	public void ResetAllAiUnitsAfterTurn()
	{
		for (int i = 0; i < aiUnits.Count; i++)
		{
			GetAiUnitLogic(i).ResetAfterTurn();
		}
	}

	public GameObject GetPlayerUnit()
	{
		return playerUnit;
	}

	public PlayerUnit GetPlayerUnitLogic()
	{
		return playerUnit.GetComponent<PlayerUnit>();
	}

	public GameObject GetAiUnit(int index)
	{
		return aiUnits[index];
	}

	public BaseUnit GetAiUnitLogic(int index)
	{
		return aiUnits[index].GetComponent<BaseUnit>();
	}

	public int TotalAiUnits()
	{
		return aiUnits.Count;
	}
}
