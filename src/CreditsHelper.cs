/*
 * Connects the credits screen to purchases and telemetry: Start hands the restore button to
 * IAPManager and caches its popups once, while every enable and every toggle rewrites the tracking
 * button label from TelemetryManager's current state.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class CreditsHelper : MonoBehaviour
{
	public Button restoreBtn;
	public Button dataTrackingBtn;
	public Text dataTrackingBtnTxt;

	// Use this for initialization
	void Start ()
	{
		SetupResetoreButton();
	}

	void OnEnable()
	{
		SetupDataTrackingButton();
	}

	public void SetupResetoreButton()
	{
		IAPManager.instance.InitUI(restoreBtn);
		IAPManager.instance.CacheRestoreIAPPopups();
	}

	public void SetupDataTrackingButton()
	{
		if( TelemetryManager.instance.IsTrackingEnabled() == true )
		{
			dataTrackingBtnTxt.text = ScriptLocalization.Get("DataTrackingOn");
		}
		else
		{
			dataTrackingBtnTxt.text = ScriptLocalization.Get("DataTrackingOff");
		}
	}

	public void ToggleDataTracking()
	{
		if( TelemetryManager.instance.IsTrackingEnabled() == true )
		{
			TelemetryManager.instance.PlayersWantsTrackingOff();
		}
		else
		{
			TelemetryManager.instance.PlayersWantsTrackingOn();
		}

		// Reading the state again after the change keeps the label matching what TelemetryManager
		// now reports.
		SetupDataTrackingButton();
	}
}
