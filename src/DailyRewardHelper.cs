/*
 * Drives the daily reward button: when TimeRewardManager reports the award ready it shows
 * "+<amount>c", runs the Animator and allows clicks, otherwise it shows a countdown and disables
 * both. Setup, OnEnable and Update each check again that TimeRewardManager and PickupManager
 * exist, so the button fills in once they do. Claiming through OnClick refreshes the button and
 * plays the coin effect. The first time ever, it also shows a popup whose seen flag is saved with
 * ES2.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardHelper : MonoBehaviour
{
	public Button btn;
	public Text btnText;
	public GameObject coinRewardFX;

	public GameObject askPopUp;
	private const string hasBeenShownNotificationPopup						= "hasBeenShownNotificationPopup";
	private bool hasBeenShownPopUp;

	Vector3 defautlScale = new Vector3(1f, 1f, 1f);
	Animator anim;

	/// <summary>
	/// Last countdown value in seconds; the text is rebuilt only when it changes, e.g. once per
	/// second as 3600 becomes 3599, instead of every frame.
	/// </summary>
	int lastTimeCheck;

	/// <summary>
	/// Set once Update has applied the ready state, so that refresh runs a single time per ready
	/// period; OnClick clears it.
	/// </summary>
	bool btnUpdated;
	bool setup;

	void Awake()
	{
		anim = this.gameObject.GetComponentInChildren<Animator>();
	}

	// Use this for initialization
	void Start ()
	{
		Setup();
		askPopUp.SetActive(false);
		coinRewardFX.SetActive(false);
		
		// The key is the GameData base identifier plus the constant; with no saved value the popup
		// counts as not yet shown.
		if ( ES2.Exists(DataStore.GetBaseIdentifier (SaveId.GameData) + hasBeenShownNotificationPopup) == true)
		{
			hasBeenShownPopUp = ES2.Load<bool>(DataStore.GetBaseIdentifier (SaveId.GameData) + hasBeenShownNotificationPopup);
		}
	}
	
	private void Setup()
	{

		// This is a safety net in case Start runs before managers are set.
		if ( TimeRewardManager.instance == null)
		{
			return;
		}
		
		if ( PickupManager.instance == null)
		{
			return;
		}
		
		// The setup flag lets this run to completion at most once; later calls from Update return
		// here.
		if ( setup == true)
		{
			return;
		}
		
		this.gameObject.transform.localScale = defautlScale;
		btn.image.color = Color.white;

		if ( TimeRewardManager.instance.IsAwardReady() == true )
		{
			btnText.text = "+" + PickupManager.instance.GetDailyRewardAmount() + "c";
			anim.enabled = true;
			btn.interactable = true;
		}
		else
		{
			btnText.text = TimeRewardManager.instance.GetReadableTimeToNextReward();
			
			anim.enabled = false;
			btn.interactable = false;
		}


		setup = true;
	}
	
	void OnEnable()
	{
		Setup();
		
		// Incase the game is closed and daily pickup is not shown any more
		if ( TimeRewardManager.instance == null)
		{
			return;
		}
		
		if ( PickupManager.instance == null)
		{
			return;
		}
		
		this.gameObject.transform.localScale = defautlScale;
		btn.image.color = Color.white;
		
		coinRewardFX.SetActive(false);
		
		if ( TimeRewardManager.instance.IsAwardReady() == true )
		{
			btnText.text = "+" + PickupManager.instance.GetDailyRewardAmount() + "c";
			anim.enabled = true;
			btn.interactable = true;
		}
		else
		{
			btnText.text = TimeRewardManager.instance.GetReadableTimeToNextReward();
			
			anim.enabled = false;
			btn.interactable = false;
		}
	}

	void Update()
	{
		Setup();
		
		// This is a safety net in case they did not load as quickly as they should
		if ( TimeRewardManager.instance == null)
		{
			return;
		}
		
		if ( TimeRewardManager.instance.IsAwardReady() == false )
		{
			if ( TimeRewardManager.instance.GetTimeToRewardInSeconds() != lastTimeCheck)
			{
				lastTimeCheck = TimeRewardManager.instance.GetTimeToRewardInSeconds();
				btnText.text = TimeRewardManager.instance.GetReadableTimeToNextReward();
			}
		}
		else
		{
			if ( btnUpdated == false)
			{
				// You need to reset it, in case they the app stayed open
				btnUpdated = true;
				OnEnable();
			}
		}
	}

	public void OnClick()
	{
		TimeRewardManager.instance.RewardClaimed();
		btnUpdated = false;
		OnEnable();

		coinRewardFX.SetActive(true);
		
		if ( hasBeenShownPopUp == false)
		{
			hasBeenShownPopUp = true;
			ES2.Save<bool>(hasBeenShownPopUp, DataStore.GetBaseIdentifier(SaveId.GameData) + hasBeenShownNotificationPopup);
			askPopUp.SetActive(true);
		}
	}
}
