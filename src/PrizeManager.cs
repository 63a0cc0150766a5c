/*
 * Decides what the prize box gives, using the point total held by PickupManager and the unlocks
 * held by CharManager. The cost checks compare prizeCost with PickupManager's total. The two
 * chance methods roll Random.value against their fields. AwardCollectible picks uniformly among
 * the collectibles whose unlocking character is still locked, and marks the chosen one collected.
 * Nothing in this class deducts prizeCost.
 */
using UnityEngine;
using System.Collections.Generic;

public enum PrizeType
{
	Coin,
	Char
}

/// <summary>
/// What the prize box costs and gives, and the collectibles dug out of sandpits (one Collectible
/// per type).
/// </summary>
public class PrizeManager : MonoBehaviour
{
	public static PrizeManager instance;

	public int prizeCost = 100;
	/// <summary>
	/// A roll below this value gives Char; 0 always gives Coin.
	/// </summary>
	public float charPrizeChance = 0.5f;
	public float collectibleChance = 0.5f;
	public List<Collectible> collectibles = new List<Collectible>();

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

	public int GetPrizeCost()
	{
		return prizeCost;
	}

	public bool EnoughPointsToAwardPrize()
	{
		return PickupManager.instance.GetTotalPoints() >= prizeCost;
	}

	public int PointsNeededToAwardPrize()
	{
		// With a cost of 100, a total of 30 gives 70, and a total of 130 gives 0 rather than -30.
		return Mathf.Max(0, prizeCost - PickupManager.instance.GetTotalPoints());
	}

	public PrizeType GetPrizeTypeBasedOnChance()
	{
		return Random.value < charPrizeChance ? PrizeType.Char : PrizeType.Coin;
	}

	/// <summary>
	/// Only collectibles whose character is still locked can be dug up.
	/// </summary>
	List<Collectible> GetCollectiblesStillNeeded()
	{
		List<Collectible> stillNeeded = new List<Collectible>();
		for (int i = 0; i < collectibles.Count; i++)
		{
			if (!HasCharBeenAwardedForCollectilbe(collectibles[i].thisCollectible))
			{
				stillNeeded.Add(collectibles[i]);
			}
		}
		return stillNeeded;
	}

	public bool ShouldAwatdCollectible()
	{
		// Call this before AwardCollectible: with no collectible still needed, AwardCollectible
		// indexes an empty list and throws.
		return GetCollectiblesStillNeeded().Count > 0 && Random.value < collectibleChance;
	}

	public Collectible AwardCollectible()
	{
		List<Collectible> stillNeeded = GetCollectiblesStillNeeded();
		// The upper bound of the int Random.Range is exclusive, so every index from 0 to Count-1
		// is equally likely.
		Collectible awarded = stillNeeded[Random.Range(0, stillNeeded.Count)];
		awarded.SetCollected();
		return awarded;
	}

	public int TotalCollectiblesAwarded(CollectibleType collectible)
	{
		// Returns the count of the first entry of that type, or 0 when the list has no such entry.
		for (int i = 0; i < collectibles.Count; i++)
		{
			if (collectibles[i].thisCollectible == collectible)
			{
				return collectibles[i].GetTimesCollected();
			}
		}
		return 0;
	}

	public bool DoesPlayerMeetCollectibleRequirements(CollectibleType collectible, int amountNeeded)
	{
		return TotalCollectiblesAwarded(collectible) >= amountNeeded;
	}

	public int CollectiblesNeededToMeetRequirements(CollectibleType collectible, int amountNeeded)
	{
		return Mathf.Max(0, amountNeeded - TotalCollectiblesAwarded(collectible));
	}

	public string GetCollectibleName(CollectibleType collectible)
	{
		// The localization term is "Collectible_" followed by the enum name.
		return I2.Loc.ScriptLocalization.Get("Collectible_" + collectible);
	}

	public bool HasCharBeenAwardedForCollectilbe(CollectibleType collectible)
	{
		return CharManager.instance.GetCharUnlockedWithCollectilbe(collectible).IsUnlocked();
	}
}
