/*
 * Tracks the coins and powerups lying in the active level and keeps the player's point total.
 * SetupPickupsInActiveLevel gathers the tagged objects under the active level.
 * HandleCoinPickupCollection hides the ones the player stands on, and each one either adds
 * coinValue points or switches on the powerup named by its tag. ResetPickupsInCurrentLevel shows
 * them all again. Every change to the total goes through SetTotalPoints, which saves it, refreshes
 * the counters and raises OnPlayerGotCoinsEvent.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// HandleCoinPickupCollection parses these names out of the tags, so each name must match a
/// "Powerup_" tag suffix exactly.
/// </summary>
public enum PowerupType
{
	Key,
	FenceJump,
	DoubleMove
}

/// <summary>
/// The coins and powerups lying in the active level, found by tag ("Coin" or "Powerup_" plus a
/// PowerupType name), and the saved point total shown by every UiPointsCounter.
/// </summary>
public class PickupManager : MonoBehaviour
{
	public static PickupManager instance;

	public delegate void OnPlayerGotCoins ();
	public event OnPlayerGotCoins OnPlayerGotCoinsEvent;

	public int coinValue = 10;
	public int extraCoinThreeStarLevelAmount = 50;
	public int dailyRewardAmount = 25;
	/// <summary>
	/// AwardPointsForPrize draws between these two values, with both ends possible; with 50 and 150
	/// it can give anything from 50 to 150.
	/// </summary>
	public int minPrizeCoins = 50;
	public int maxPrizeCoins = 150;

	const string coinTag = "Coin";
	const string powerupTagPrefix = "Powerup_";
	/// <summary>
	/// Appended to the GameData base identifier to form the save key of the total.
	/// </summary>
	static string totalPointsId = "TotalPoints";

	List<GameObject> pickupsInLevel = new List<GameObject>();
	int totalPoints;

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

		// With no saved total, totalPoints stays 0.
		if (ES2.Exists(DataStore.GetBaseIdentifier(SaveId.GameData) + totalPointsId))
		{
			totalPoints = ES2.Load<int>(DataStore.GetBaseIdentifier(SaveId.GameData) + totalPointsId);
		}
	}

	void Start ()
	{
		// The level loaded at boot gets its pickups here; later loads go through Control.
		SetupPickupsInActiveLevel();
	}

	public void SetupPickupsInActiveLevel()
	{
		// Cleared first so that the previous level's pickups are not kept.
		pickupsInLevel.Clear();
		// Passing true includes inactive children, so pickups hidden by an earlier collection are
		// found again.
		foreach (Transform child in LevelManager.instance.GetActiveLevel().GetComponentsInChildren<Transform>(true))
		{
			// A tag with the prefix but no matching PowerupType name is still gathered, and
			// Enum.Parse throws when the player reaches it.
			if (child.tag == coinTag || child.tag.StartsWith(powerupTagPrefix))
			{
				pickupsInLevel.Add(child.gameObject);
			}
		}
	}

	public void ResetPickupsInCurrentLevel()
	{
		for (int i = 0; i < pickupsInLevel.Count; i++)
		{
			pickupsInLevel[i].SetActive(true);
		}
	}

	public bool DoesLevelContainKeyPowerup()
	{
		for (int i = 0; i < pickupsInLevel.Count; i++)
		{
			// activeSelf is not checked here, so a Key that has already been collected still
			// counts.
			if (pickupsInLevel[i].tag == powerupTagPrefix + PowerupType.Key)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Collects every pickup still lying on the player's tile.
	/// </summary>
	public void HandleCoinPickupCollection()
	{
		for (int i = 0; i < pickupsInLevel.Count; i++)
		{
			// The activeSelf check keeps a collected pickup from paying twice. Several pickups on
			// one tile are all taken in the same call.
			if (pickupsInLevel[i].activeSelf && UnitHelper.IsUnitAtDestination(UnitManager.instance.GetPlayerUnit(), pickupsInLevel[i].transform.position))
			{
				pickupsInLevel[i].SetActive(false);

				if (pickupsInLevel[i].tag == coinTag)
				{
					AddPoints(coinValue);
				}
				else
				{
					// Cutting off the prefix turns "Powerup_FenceJump" into "FenceJump", which is
					// then parsed.
					UnitManager.instance.GetPlayerUnitLogic().SetPowerupActive((PowerupType)System.Enum.Parse(typeof(PowerupType), pickupsInLevel[i].tag.Substring(powerupTagPrefix.Length)));
				}
			}
		}
	}

	public int GetTotalPoints()
	{
		return totalPoints;
	}

	public void AddPoints(int points)
	{
		SetTotalPoints(totalPoints + points);
	}

	public void RemovePoints(int points)
	{
		// Nothing here floors the total, so it can go below zero.
		SetTotalPoints(totalPoints - points);
	}

	void SetTotalPoints(int points)
	{
		totalPoints = points;
		ES2.Save(totalPoints, DataStore.GetBaseIdentifier(SaveId.GameData) + totalPointsId);
		SetupPointsCounterUi();

		if (OnPlayerGotCoinsEvent != null)
		{
			OnPlayerGotCoinsEvent();
		}
	}

	public int AwardPointsForPrize()
	{
		// The upper bound of the int Random.Range is exclusive, so the +1 lets maxPrizeCoins
		// itself come up.
		int points = Random.Range(minPrizeCoins, maxPrizeCoins + 1);
		AddPoints(points);
		return points;
	}

	public void AwardPointsForThreeStarLevelsAdWatch()
	{
		AddPoints(extraCoinThreeStarLevelAmount);
	}

	public int GetExtraCoinThreeStarLevelAmount()
	{
		return extraCoinThreeStarLevelAmount;
	}

	public int GetDailyRewardAmount()
	{
		return dailyRewardAmount;
	}

	public void SetupPointsCounterUi()
	{
		// FindObjectsOfType returns only active counters, so counters that are hidden at this
		// moment keep their old value.
		foreach (UiPointsCounter counter in FindObjectsOfType<UiPointsCounter>())
		{
			counter.UpdateScoreUi(totalPoints);
		}
	}
}
