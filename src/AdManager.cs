using UnityEngine;

using UnityEngine.Advertisements;

using System.Linq;


using System.Runtime.CompilerServices;





public enum AdRequestResult

{

	AdShownOk, //The user watched the whole Ad with no mercy.

	AdSkipped, //The user skipped the Ad. Will vary from platform to platform.

	AdFail

}



public enum AdRequestReason

{

	ObtetraHeadRevelInProgress,

	ObtetraHabitatInProgress,

	ObtetraHabitatNotInProgress,

	ObtetraSellSkillSlot,

	ObtetraRefreshUpgradesUpgrades,

	ObtetraRefreshUpgradesUpgrades_ExitPopUpShop,

	ObtetraRefreshUpgradesUpgrades_AutomaticShopPopUp,

	ObtetraConfirmPurchaseSkill,

	ObtetraRefreshUpgradesFriendSkill,

	ObtetraRefreshUpgradesFriendSkill_ExitPopUpShop,

	ObtetraLevelUpFailedRefreshShop,

	ObtetraLevelUpFailedRefreshShop_ExitPopUpShop,

	ObtetraCoinRefreshUpgradesAbilities,

	ObtetraBonusBuyParts,

	ObtetraExitHangout,

	ObtetraExitPopUpShopRefreshUpgrades,

	ExtraCoins,

	Solution,

	None

}







public class AdManager : MonoBehaviour 

{ 



	public delegate void OnAdShownFailed(AdRequestReason reason);      // define a delegate type

	public delegate void OnAdShownOk(AdRequestReason reason);      // define a delegate type



    public static AdManager instance; 

    public string iosGameId;

    public string androidGameId;

	private string gameId;


	/// <summary>
	/// Holds the reason of the ad currently running so the result callback can pass it to
	/// listeners; reset to None after every result.
	/// </summary>
	private AdRequestReason adShownReason = AdRequestReason.None;


	public bool adIsActive = false;



    /// <summary>
    /// Only set by IniUnityAdSystem; while false, CanShowAd returns false and ShowRewardedAd does
    /// nothing, so no callbacks ever fire.
    /// </summary>
    public bool usingUnityAds;



    ShowOptions options;



    private string adsProvider;



	OnAdShownOk adShownOkHandlers; // Define an event by delegate

	

	public event OnAdShownOk OnAdShownOkEvent

	{



		[MethodImpl(MethodImplOptions.Synchronized)]

		add

		{

			adShownOkHandlers += value;

		}



		[MethodImpl(MethodImplOptions.Synchronized)]

		remove

		{

			adShownOkHandlers -= value;

		}

	}



	OnAdShownFailed adShownFailedHandlers; // Define an event by delegate

	

	public event OnAdShownFailed OnAdShownFailedEvent

	{



		[MethodImpl(MethodImplOptions.Synchronized)]

		add

		{

			adShownFailedHandlers += value;

		}



		[MethodImpl(MethodImplOptions.Synchronized)]

		remove

		{

			adShownFailedHandlers -= value;

		}

	}



    void Start() 
	
	{ 
		// The first AdManager to start becomes the singleton; later copies destroy their own
		// GameObject but still run IniUnityAdSystem below.
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}



		IniUnityAdSystem ();

    } 



    void IniDeltaDNAdSystem()
	{

    }


	void IniUnityAdSystem ()
	{

		usingUnityAds = true;

		adsProvider = "UnityAds";

		gameId = Application.platform == RuntimePlatform.IPhonePlayer ? iosGameId : androidGameId;
		adShownReason = AdRequestReason.None;

        // Every Show call reuses these options, so all results come back through
        // HandleShowResultUnity.
        options = new ShowOptions
        {
            resultCallback = HandleShowResultUnity
        };

        Debug.Log("IniUnityAdSystem");

        // Initialize the Ads service:
        if (string.IsNullOrEmpty(gameId))
        {
            Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
        }
        else if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
        }
        else if (Advertisement.isInitialized)
        {
            // The service has already been initialized so no need to intialize again.
            Debug.Log("Unity Ads is already initialized.");
        }
        else
        {
            Debug.Log("Unity Ads was not initialized. Starting...");
            // Initialization is asynchronous; IsReady can still be false for a while after this
            // returns.
            Advertisement.Initialize(gameId);
        }
    }



    // Check if the ad system is initialized.

    public bool IsAdSystemActive()

    {

        if (Advertisement.isInitialized)

        {

            return true;

        }

        else

        {

            return false;

        }

    }



    public bool CanShowAd ()

	{

        if (usingUnityAds) // if using Unity Ads
        {
            if (!Advertisement.isInitialized) Debug.Log("CanShowAd:Using unity ads but isInitialized == false ");
            if (!Advertisement.IsReady("rewardedVideo")) Debug.Log("CanShowAd:Using unity ads but IsReady == false ");

            // Checks the "rewardedVideo" placement that ShowRewardedAd shows.
            return Advertisement.isInitialized && Advertisement.IsReady("rewardedVideo"); // again we check if the service was intialized (enough time elapsed as we waited for the user in the Main Menu).
        }
        else // if not using Unity Ads, we return false
        {
            Debug.Log("CanShowAd: Not using any ad provider?");
            return false;
        }

	}



	


	void SetAdShown(AdRequestReason theReason)
		{
		// We set the ad as active so we stop other stuff when it happens.
		adIsActive = true;
		// Muting master volume to disable sound during the Ad.
		AkSoundEngine.SetRTPCValue ("Master_Volume", 0);
		adShownReason = theReason;
		}



    public void ShowRewardedAd(AdRequestReason theReason)

    {



        if (usingUnityAds)

        {
            // Show is issued before SetAdShown; if the result callback ran synchronously inside
            // Show, HandleShowResult would reset state that SetAdShown then sets again, leaving
            // sound muted and adIsActive true.
            if (Advertisement.IsReady("rewardedVideo"))
			{
				Advertisement.Show("rewardedVideo", options);
				SetAdShown(theReason);
			}
            else
            {
                    // Reports AdFail (not success) to failure listeners with the requested reason,
                    // then retries initialization for the next request.
                    Debug.Log("Unity Ads was not initialized but an as was requested. Pretending it went ok.");
                    adShownReason = theReason;
                    HandleShowResult(AdRequestResult.AdFail);
                    IniUnityAdSystem();
            }
		}
    }



    private void EditorShowAd()

    {



        HandleShowResult(AdRequestResult.AdShownOk);

    }


	/// <summary>
	/// Any ShowResult other than the three handled is ignored, which would leave the ad marked
	/// active and the sound muted.
	/// </summary>
	void HandleShowResultUnity (ShowResult result) {

        switch (result) {

            case ShowResult.Failed:

            HandleShowResult(AdRequestResult.AdFail);

                break;

            case ShowResult.Skipped:

            HandleShowResult(AdRequestResult.AdSkipped);

                break;

            case ShowResult.Finished:

            HandleShowResult(AdRequestResult.AdShownOk);

                break;

            default:

                break;

        }

    }



	/// <summary>
	/// Every path through here restores the master volume to 100 and clears adIsActive and the
	/// reason, undoing SetAdShown.
	/// </summary>
	void HandleShowResult(AdRequestResult result) // Here we can react to the different ways the ad could end.

    {

        // We send telemetry about the ad result.

        if (usingUnityAds)

        {
            // TelemetryManager.instance must exist whenever Unity Ads is in use, or this throws
            // before volume and state are restored.
            TelemetryManager.instance.PostAdRequest(adsProvider, "-1", "NA", -1, "-1", result.ToString(), "Video", -1);
        }
            
            
    

        switch (result)

        {

            case AdRequestResult.AdShownOk:

                // The user has completed the Ad

                Debug.Log("AdManager: The ad was successfully shown.");

                if (usingUnityAds)

                {
                    TelemetryManager.instance.PostAdShow(adShownReason.ToString(), adsProvider, "NA", "-1", "-1", "Video");
                }

                if (adShownOkHandlers != null)
				{
					adShownOkHandlers(adShownReason);
				}

                break;

            case AdRequestResult.AdSkipped:

                // The user skipped the Ad

                Debug.Log("AdManager: The ad was skipped before reaching the end.");



                // A skip is reported through the failure event, so listeners cannot tell a skip
                // from a failure.
                if (adShownFailedHandlers != null)
				{
					adShownFailedHandlers(adShownReason);
				}

                break;

            case AdRequestResult.AdFail:

                // The Ad failed to be shown.

                Debug.LogError("AdManager: The ad failed to be shown.");

                if (adShownFailedHandlers != null)
				{
					adShownFailedHandlers(adShownReason);
				}

                break;

            default:

                break;

        }

		// Resetting the master volume.

		AkSoundEngine.SetRTPCValue ("Master_Volume", 100);

		// We set the ad as inactive.
		adIsActive = false;
		adShownReason = AdRequestReason.None;

    }



    



}
