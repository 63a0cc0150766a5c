/*
 * Runs the game-services panel. It shows either the sign-in or the sign-out button, sets localized
 * status and description text, and sends sign-in or sign-out requests to NPBinding's local user.
 * The panel reads signed-in state from AchievementsManager, while the requests and their callbacks
 * go through NPBinding. Each callback refreshes the panel through setUI, and sign-in outcomes are
 * saved under a DeclinedLogin key.
 */
using UnityEngine;
using UnityEngine.UI;

using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

using I2.Loc;

public class ButtonControllerScript : MonoBehaviour {

	public GameObject GameServicesButton;
	public GameObject AchievementsButton;
	public GameObject signInButton;
	public GameObject signOutButton;

	public Button achievementButton;
	public Text statusText;

	public Text descriptionText;

	void OnEnable(){
		setUI();
	}

	/// <summary>
	/// Sign-in and sign-out buttons are always set opposite to each other, so exactly one of them
	/// is visible.
	/// </summary>
	public void determineButton(){
		if(AchievementsManager.instance.getIsSignedIn()){
			signInButton.gameObject.SetActive(false);
			signOutButton.gameObject.SetActive(true);
			descriptionText.text = ScriptLocalization.Get("GameServicesTextOut");
		}else{
			signInButton.gameObject.SetActive(true);
			signOutButton.gameObject.SetActive(false);
			descriptionText.text = ScriptLocalization.Get("GameServicesTextIn");
		}
	}

	public void SignOut(){

		NPBinding.GameServices.LocalUser.SignOut ((_success, _error) => {
			
			if (_success)
			{
				Debug.Log ("Local user is signed out successfully!");

				setUI();
				
			}
			else
			{
				Debug.Log ("Request to signout local user failed.");
				Debug.Log (string.Format ("Error= {0}.", _error.GetPrintableString ()));
			}
		});
	}

	/// <summary>
	/// A request is sent only when services are available and the user is not yet authenticated; an
	/// already authenticated user gets just a log line, with no save and no refresh.
	/// </summary>
	public void SignIn(){

		bool isAvailable 	= false;
		bool isAuthenticated 	= false; 

		if (isAvailable = NPBinding.GameServices.IsAvailable ())
		{
			if (isAuthenticated = NPBinding.GameServices.LocalUser.IsAuthenticated)
			{
				Debug.Log ("ACHIEVEMENTMANAGER user authenitcated");
			}
			else
			{
				NPBinding.GameServices.LocalUser.Authenticate ((_success, _error) => {

					if (_success)
					{
						Debug.Log("ACHIEVEMENTMANAGER Sign-In Successfully");
						Debug.Log("ACHIEVEMENTMANAGER Local User Details : " + NPBinding.GameServices.LocalUser.ToString());

						// A successful sign-in saves false under the DeclinedLogin key; a failed
						// sign-in and unavailable services save true.
						ES2.Save(false, DataStore.GetBaseIdentifier(SaveId.GameData) + "DeclinedLogin");
						
						setUI();

					}
					else
					{
						Debug.Log("ACHIEVEMENTMANAGER Sign-In Failed with error " + _error);
						ES2.Save(true, DataStore.GetBaseIdentifier(SaveId.GameData) + "DeclinedLogin");
						setUI();
					}
				});
			}
		}
		else
		{
			Debug.Log("ACHIEVEMENTMANAGER game services not available");
			// Unlike the callback branches, this path saves the flag without calling setUI.
			ES2.Save(true, DataStore.GetBaseIdentifier(SaveId.GameData) + "DeclinedLogin");
		}

	}

	public void toggleLogin(){
		if(AchievementsManager.instance.getIsSignedIn()){
			SignOut();
		}else{
			SignIn();
		}
	}

	public void setUI(){

		// When this platform check is true, the status text and both service buttons are hidden
		// and nothing else changes.
		bool IsKindle = Control.instance.PlatformIsKindle();

		if (IsKindle){
			statusText.gameObject.SetActive(false);
			GameServicesButton.SetActive(false);
			AchievementsButton.SetActive(false);
		}else{
			if(AchievementsManager.instance.getIsSignedIn()){
				achievementButton.interactable = true;
				statusText.text = ScriptLocalization.Get("GameServicesTextIn");
			}else{
				achievementButton.interactable = false;
				statusText.text = ScriptLocalization.Get("GameServicesTextOut");
			}
		}

	}
}
