/*
 * Sends the game's events to Unity Analytics as custom events. Each public Post method builds an
 * event name and a key/value dictionary and hands them to PostEvent, which drops the event while
 * tracking is off. Tracking starts on. Awake loads the saved choice, and the two player toggles
 * save each change at once. Events dropped while tracking is off are not kept, so turning tracking
 * on later sends only new events.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

/// <summary>
/// Sent as the enum name through ToString, so renaming a value changes the reported string.
/// </summary>
public enum TelemetryLevelEndReason
{
	Won,
	Busted,
	NewLevelSelected,
	ReloadWithDiffChar,
	ReloadWithSolution,
	ReloadWithWonChar,
	ReloadWonCoin
}

/// <summary>
/// Sends the game's events to analytics, only while the player keeps data tracking on. The choice
/// is saved.
/// </summary>
public class TelemetryManager : MonoBehaviour
{
	public static TelemetryManager instance;

	static string dataTrackingId = "DataTracking";
	/// <summary>
	/// true, so a first run with no saved choice tracks.
	/// </summary>
	bool isTrackingEnabled = true;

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

		if (ES2.Exists(DataStore.GetBaseIdentifier(SaveId.GameData) + dataTrackingId))
		{
			isTrackingEnabled = ES2.Load<bool>(DataStore.GetBaseIdentifier(SaveId.GameData) + dataTrackingId);
		}
	}

	public bool IsTrackingEnabled()
	{
		return isTrackingEnabled;
	}

	public void PlayersWantsTrackingOn()
	{
		SetTrackingEnabled(true);
	}

	public void PlayersWantsTrackingOff()
	{
		SetTrackingEnabled(false);
	}

	void SetTrackingEnabled(bool enabledByPlayer)
	{
		isTrackingEnabled = enabledByPlayer;
		// Saved immediately, so the choice holds after a restart.
		ES2.Save(isTrackingEnabled, DataStore.GetBaseIdentifier(SaveId.GameData) + dataTrackingId);
	}

	void PostEvent(string eventName, Dictionary<string, object> eventData)
	{
		// The event is dropped, not queued.
		if (!isTrackingEnabled)
		{
			return;
		}
		Analytics.CustomEvent(eventName, eventData);
	}

	public void PostGameBootedEvent()
	{
		// The platform is sent as the name of the RuntimePlatform value.
		PostEvent("GameBooted", new Dictionary<string, object> {
			{ "platform", Application.platform.ToString() },
			{ "device", SystemInfo.deviceModel }
		});
	}

	public void PostLevelStartEvent()
	{
		// Reads the active level and character at call time, so LevelManager and CharManager must
		// already be set up.
		PostEvent("LevelStart", new Dictionary<string, object> {
			{ "level", LevelManager.instance.GetActiveLevelName() },
			{ "character", CharManager.instance.GetActiveChar().character.ToString() }
		});
	}

	/// <summary>
	/// Takes the level name as an argument instead of reading the active level, so the caller
	/// decides which level the event is for.
	/// </summary>
	public void PostLevelEndEvent(string levelName, TelemetryLevelEndReason reason, float timeSpent, int movesTaken, string bustedBy)
	{
		PostEvent("LevelEnd", new Dictionary<string, object> {
			{ "level", levelName },
			{ "reason", reason.ToString() },
			{ "time", timeSpent },
			{ "moves", movesTaken },
			{ "bustedBy", bustedBy }
		});
	}

	public void PostAdRequest(string adProvider, string adPlacement, string adSdkVersion, int adWaitTime, string adStatus, string adResult, string adType, int adLoadTime)
	{
		PostEvent("AdRequest", new Dictionary<string, object> {
			{ "provider", adProvider },
			{ "placement", adPlacement },
			{ "sdkVersion", adSdkVersion },
			{ "waitTime", adWaitTime },
			{ "status", adStatus },
			{ "result", adResult },
			{ "type", adType },
			{ "loadTime", adLoadTime }
		});
	}

	public void PostAdShow(string adReason, string adProvider, string adPlacement, string adRevenue, string adEcpm, string adType)
	{
		PostEvent("AdShow", new Dictionary<string, object> {
			{ "reason", adReason },
			{ "provider", adProvider },
			{ "placement", adPlacement },
			{ "revenue", adRevenue },
			{ "ecpm", adEcpm },
			{ "type", adType }
		});
	}

	public void PostItemCollectibleCollected(string collectibleName)
	{
		PostEvent("CollectibleCollected", new Dictionary<string, object> { { "collectible", collectibleName } });
	}

	public void PostPrizeWon(PrizeType prizeType, string prize)
	{
		// type is "Coin" or "Char", the PrizeType name.
		PostEvent("PrizeWon", new Dictionary<string, object> { { "type", prizeType.ToString() }, { "prize", prize } });
	}

	public void PostSelfieTaken(string charName)
	{
		PostEvent("SelfieTaken", new Dictionary<string, object> { { "character", charName } });
	}

	public void PostTransactionEvent(string productId, string currency, int price, string transactionId)
	{
		PostEvent("Transaction", new Dictionary<string, object> {
			{ "product", productId },
			{ "currency", currency },
			{ "price", price },
			{ "transaction", transactionId }
		});
	}

	public void PostLowFpsEvent(float averageFps)
	{
		// The average is sent as a float under "fps".
		PostEvent("LowFps", new Dictionary<string, object> { { "fps", averageFps } });
	}
}
