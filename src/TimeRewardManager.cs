/*
 * Keeps the time of the next daily reward as UTC ticks, saved under the GameData prefix. With
 * nothing saved the ticks stay 0, the earliest DateTime, so the first reward is ready at once.
 * Claiming adds PickupManager's daily amount and sets the next time hoursBetweenRewards after now.
 */
using UnityEngine;

/// <summary>
/// The daily reward: ready until claimed, then ready again after hoursBetweenRewards. The time of
/// the next reward is saved.
/// </summary>
public class TimeRewardManager : MonoBehaviour
{
	public static TimeRewardManager instance;

	public int hoursBetweenRewards = 24;

	static string nextRewardTimeId = "NextDailyRewardTicks";
	long nextRewardTicks;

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

		if (ES2.Exists(DataStore.GetBaseIdentifier(SaveId.GameData) + nextRewardTimeId))
		{
			nextRewardTicks = ES2.Load<long>(DataStore.GetBaseIdentifier(SaveId.GameData) + nextRewardTimeId);
		}
	}

	public bool IsAwardReady()
	{
		return GetTimeToRewardInSeconds() <= 0;
	}

	public int GetTimeToRewardInSeconds()
	{
		double secondsLeft = (new System.DateTime(nextRewardTicks, System.DateTimeKind.Utc) - System.DateTime.UtcNow).TotalSeconds;
		// Rounds up, so 0.2 seconds left reads as 1. A time already past reads as 0.
		return secondsLeft > 0 ? (int)System.Math.Ceiling(secondsLeft) : 0;
	}

	/// <summary>
	/// Hours, minutes and seconds, e.g. "23:59:58".
	/// </summary>
	public string GetReadableTimeToNextReward()
	{
		System.TimeSpan timeLeft = System.TimeSpan.FromSeconds(GetTimeToRewardInSeconds());
		// Uses TotalHours, so 30 hours left shows "30:00:00"; the Hours property would wrap to 6.
		return string.Format("{0:00}:{1:00}:{2:00}", (int)timeLeft.TotalHours, timeLeft.Minutes, timeLeft.Seconds);
	}

	public void RewardClaimed()
	{
		// A claim before the time is up does nothing.
		if (!IsAwardReady())
		{
			return;
		}

		PickupManager.instance.AddPoints(PickupManager.instance.GetDailyRewardAmount());
		// The next reward is counted from the moment of this claim, not from when the reward
		// became ready.
		nextRewardTicks = System.DateTime.UtcNow.AddHours(hoursBetweenRewards).Ticks;
		ES2.Save(nextRewardTicks, DataStore.GetBaseIdentifier(SaveId.GameData) + nextRewardTimeId);
	}
}
