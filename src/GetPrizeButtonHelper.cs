/*
 * Keeps the prize button in step with PrizeManager: it is clickable, animated and shows the
 * localized ready text only when enough points are held. It is refreshed on Start, on every enable
 * and whenever the player gets coins.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class GetPrizeButtonHelper : MonoBehaviour
{
	public Button thisButn;
	public Text btnText;
	public Animator anim;

	public string animOverride;
	public string canGetPrizeStringMsg;
	public string notEnoughCoinsMsgKey; 
	private Vector3 defaultScale = new Vector3(1f, 1f, 1f);

	void Start()
	{
		SetupButton();
		PickupManager.instance.OnPlayerGotCoinsEvent += SetupButton;
	}

	void OnEnable()
	{
		SetupButton();
		thisButn.image.color = Color.white;
		thisButn.transform.localScale = defaultScale;
	}

	public void OnClick()
	{
		AkSoundEngine.PostEvent(500558144u,	this.gameObject);
	}

	void SetupButton()
	{
		if ( PrizeManager.instance == null)
		{
			return;
		}

		if ( PrizeManager.instance.EnoughPointsToAwardPrize() == true)
		{
			thisButn.interactable = true;
			if ( animOverride != null)
			{
				anim.Play(animOverride);
			}
			anim.enabled = true;
			btnText.text = ScriptLocalization.Get(canGetPrizeStringMsg);
		}
		else
		{
			thisButn.interactable = false;
			anim.enabled = false;
			// The placeholder "{[COINS]}" takes the points still needed, so a shortfall of 40
			// reads "40" in its place.
			btnText.text = ScriptLocalization.Get(notEnoughCoinsMsgKey).Replace("{[COINS]}", PrizeManager.instance.PointsNeededToAwardPrize().ToString() );
		}
	}
}
