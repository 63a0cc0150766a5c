/*
 * Signs the player in to game services at start, reports achievement progress and opens the
 * achievements view. One instance is kept in a static field, and each service call's callback only
 * writes its result to the log.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// Game services sign-in and achievements. Signs in at start unless the player declined the login
/// before.
/// </summary>
public class AchievementsManager : MonoBehaviour
{
	public static AchievementsManager instance;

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
		bool declinedLogin = false;
		// A missing DeclinedLogin key counts as not declined, so a new save signs in.
		if (ES2.Exists(DataStore.GetBaseIdentifier(SaveId.GameData) + "DeclinedLogin"))
		{
			declinedLogin = ES2.Load<bool>(DataStore.GetBaseIdentifier(SaveId.GameData) + "DeclinedLogin");
		}

		// Sign-in is skipped when services are unavailable or a user is already signed in.
		if (!declinedLogin && NPBinding.GameServices.IsAvailable() && !getIsSignedIn())
		{
			NPBinding.GameServices.LocalUser.Authenticate((_success, _error) => {
				Debug.Log("AchievementsManager sign-in at start: " + _success);
			});
		}
	}

	public bool getIsSignedIn()
	{
		return NPBinding.GameServices.LocalUser.IsAuthenticated;
	}

	public void ReportProgressWithGlobalID(string globalID, double progress)
	{
		NPBinding.GameServices.ReportProgressWithGlobalID(globalID, progress, (_success, _error) => {
			Debug.Log("AchievementsManager reported " + globalID + ": " + _success);
		});
	}

	public void showAchievementUI()
	{
		NPBinding.GameServices.ShowAchievementsUI((_error) => {
			Debug.Log("AchievementsManager achievements view closed");
		});
	}
}
