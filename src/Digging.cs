/*
 * Lets the player dig in a sandpit by tapping a set number of times while standing still on one. A
 * tap passes several guards and then marks the player as using the sandpit. It starts particles,
 * animation and sounds, and schedules DigComplete after the dig clip's length. DigComplete clears
 * that mark, counts and saves the dig, reports achievements and marks the tile dug. It then either
 * awards a collectible or shows the no-award result in uiScreen. The sandTile found on tap is
 * shared with DigComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class Digging : MonoBehaviour
{

	private ParticleSystem particleDigging;
	public AnimationClip diggingAnim;
	public GameObject uiScreen;
	public Text collectibleName;
	public Text collectilbeStats;
	public Text collectilbeInfo;
	public Button btnNoCharUnlock;
	public Button btnUnlockChar;
	public Image collectibleImg;
	public Sprite collectibleNoneImg;
	public string noAward;
	Collectible collectibleThatHasBeenAwarded;
	CharacterObject charTheNeedsCollectible;

	/// <summary>
	/// Filled by the downward raycast in OnFingerTap.
	/// </summary>
	RaycastHit hit;

	/// <summary>
	/// Set on tap and used later by DigComplete to mark the same tile dug.
	/// </summary>
	SandpitTile sandTile;

	/// <summary>
	/// Loaded from ES2 in Start and saved after each completed dig, so it counts digs across
	/// sessions.
	/// </summary>
	public int digCount = 0;
	/// <summary>
	/// The tap count must match exactly; with 2, a single or triple tap does nothing.
	/// </summary>
	public int tapCountToStartDigging = 2;

	static string digCountId = "digCount";

	void Start ()
	{
		Lean.LeanTouch.OnFingerTap += OnFingerTap;

		uiScreen.SetActive (false);

		particleDigging = GameObject.Find ("FX_Digging_Sand").GetComponent<ParticleSystem> ();
		particleDigging.Stop ();

		if (diggingAnim == null) {
			Debug.Log ("Digging: No anim clip set. Have you change the dig anim recently? Must fix!");
			Debug.Break ();
		}
		if (ES2.Exists (DataStore.GetBaseIdentifier (SaveId.GameData) + digCountId)) {
			digCount = ES2.Load<int> (DataStore.GetBaseIdentifier (SaveId.GameData) + digCountId);
		}
		
	}

	void OnDestroy ()
	{
		Lean.LeanTouch.OnFingerTap -= OnFingerTap;
	}

	/// <summary>
	/// Taps are ignored while a blocking menu is open, with no player unit, or while the player
	/// moves.
	/// </summary>
	public void OnFingerTap (Lean.LeanFinger finger)
	{
	
	
		if (finger.TapCount != tapCountToStartDigging) {
			return;
		}

		if (ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive()) {
			return;
		}

		if (!UnitManager.instance.GetPlayerUnit ()) {
			return;
		}

		if (UnitManager.instance.GetPlayerUnitLogic ().IsMoving ()) {
			return;
		}

		// Only looks 1 unit straight down from the player, so the tile must be directly
		// underneath.
		if (Physics.Raycast (UnitManager.instance.GetPlayerUnit ().transform.position, -Vector3.up, out hit, 1f)) {
			if (hit.collider.gameObject.tag == "tile_sandpit") {

				sandTile = hit.collider.gameObject.GetComponent<SandpitTile> ();
				if (sandTile) {
					// A dig already under way is not started again.
					if (!sandTile.HasBeenDug () && !UnitManager.instance.GetPlayerUnitLogic ().isUsingSandpit) {
						// Set before digging starts so another tap cannot start a second dig until
						// DigComplete clears it.
						UnitManager.instance.GetPlayerUnitLogic ().isUsingSandpit = true;
						StartDigging ();
					}
				} else {
					Debug.Log ("Digging! We found a sandpit tile but it has no SandpitTile component. Check the prefab?");
				}

			}
		}
	}

	/// <summary>
	/// Pug_026 reuses the Pug_001 sound event; every other character posts an event named after its
	/// enum value.
	/// </summary>
	void playPugsBark() {
		if (CharManager.instance.GetActiveChar ().character == CharType.Pug_026) {
			AkSoundEngine.PostEvent ("Pug_001", gameObject);
		} else {
			AkSoundEngine.PostEvent (CharManager.instance.GetActiveChar ().character.ToString (), gameObject);
		}
	}

	void StartDigging ()
	{
		particleDigging.transform.position = UnitManager.instance.GetPlayerUnit ().transform.position;
		particleDigging.transform.rotation = UnitManager.instance.GetPlayerUnit ().transform.rotation;
		particleDigging.transform.Rotate (0, 90, 0);
		particleDigging.Play ();
		UnitManager.instance.GetPlayerUnitLogic ().PlayDigAnim ();

		AkSoundEngine.PostEvent (445985471u, gameObject);
		playPugsBark ();

		// The string name must match the DigComplete method. The delay equals the clip length, so
		// a clip of 1.5 seconds completes after 1.5 seconds.
		Invoke ("DigComplete", diggingAnim.length);
	}

	void DigComplete ()
	{
		// Cleared before the early returns so the player is never left unable to dig.
		UnitManager.instance.GetPlayerUnitLogic ().isUsingSandpit = false;

		particleDigging.Stop ();
		if (Control.instance.gameState != GameState.Playing) {
			//It is possible to finish the level while this is digging - so stop jank appearing
			return;
		}
		if (ActiveMenuManager.instance.AreAnyGameplayBlockingScreensActive()) {
			return;
		}

		// Only digs that finish during play with no blocking menu are counted.
		digCount++;
		ES2.Save (digCount, DataStore.GetBaseIdentifier (SaveId.GameData) + digCountId);

		if (AchievementsManager.instance.getIsSignedIn()) {
			// Exact equality reports each achievement only on the dig that reaches 25 or 50.
			if (digCount == 25) {
				AchievementsManager.instance.ReportProgressWithGlobalID ("Dig25Sandpits", 1);
			}
			else if (digCount == 50) {
				AchievementsManager.instance.ReportProgressWithGlobalID ("Dig50Sandpits", 1);
			}
		}

		// Marks the tile that was under the player when the dig began.
		sandTile.Dig ();

		PlayCopDigReactionAnim ();

		if (PrizeManager.instance.ShouldAwatdCollectible ()) {
			collectilbeStats.gameObject.SetActive (true);
			collectilbeInfo.gameObject.SetActive (true);

			collectibleThatHasBeenAwarded = PrizeManager.instance.AwardCollectible ();
			collectibleName.text = collectibleThatHasBeenAwarded.GetName ();
			charTheNeedsCollectible = CharManager.instance.GetCharUnlockedWithCollectilbe (collectibleThatHasBeenAwarded.thisCollectible);
			// Shows awarded-so-far over needed for the character tied to this collectible, for
			// example "3 / 5".
			collectilbeStats.text = PrizeManager.instance.TotalCollectiblesAwarded (charTheNeedsCollectible.collectilbeNeededToUnlock) + " / " + charTheNeedsCollectible.numberOfCollectibleNeeded;

			collectibleImg.overrideSprite = collectibleThatHasBeenAwarded.collectibleImg;

			playPugsBark ();

			AkSoundEngine.PostEvent (68102916u, gameObject);

			TelemetryManager.instance.PostItemCollectibleCollected (collectibleThatHasBeenAwarded.GetName ());

			if (CharManager.instance.CanAnyCharsBeUnlockedFromCollectibles ()) {
				btnUnlockChar.gameObject.SetActive (true);
				btnNoCharUnlock.gameObject.SetActive (false);
				collectilbeInfo.text = I2.Loc.ScriptLocalization.Get ("UnlockedNewPug");
			} else {
				btnUnlockChar.gameObject.SetActive (false);
				btnNoCharUnlock.gameObject.SetActive (true);
				// Fills the two placeholders in the localized text with the number still needed
				// and the character's name.
				collectilbeInfo.text = I2.Loc.ScriptLocalization.Get ("YouNeedText").Replace ("{[COLLECT_REQ]}", "" + PrizeManager.instance.CollectiblesNeededToMeetRequirements (charTheNeedsCollectible.collectilbeNeededToUnlock, charTheNeedsCollectible.numberOfCollectibleNeeded));
				collectilbeInfo.text = collectilbeInfo.text.Replace ("{[CHAR_NAME]}", charTheNeedsCollectible.GetCharName ());
			}



		} else {
			collectilbeStats.gameObject.SetActive (false);
			collectilbeInfo.gameObject.SetActive (false);
			collectibleName.text = noAward;
			collectibleImg.overrideSprite = collectibleNoneImg;
			btnUnlockChar.gameObject.SetActive (false);
			btnNoCharUnlock.gameObject.SetActive (true);

			AkSoundEngine.PostEvent (1612582794u, gameObject);
		}


		uiScreen.SetActive (true);
	}

	public void PlayCopDigReactionAnim ()
	{
		for (int i = 0; i < UnitManager.instance.aiUnits.Count; i++) {
			// The dot is positive when the direction from the unit to the player points along the
			// player's facing. With the player at the origin facing +z and a unit at z = -2, it
			// gives 1, so units behind the player react.
			float dot = Vector3.Dot ((UnitManager.instance.GetPlayerUnit ().transform.position - UnitManager.instance.aiUnits [i].transform.position).normalized, UnitManager.instance.GetPlayerUnit ().transform.forward);

			if (dot > 0) {
				UnitManager.instance.aiUnits [i].GetComponent<Animator> ().Play ("Idle_WipeMouth", 0);
			}
		}
	}

	/// <summary>
	/// Runs the same reaction one second later by method name.
	/// </summary>
	public void PlayCopDigReactionAnimDelayed ()
	{
		Invoke ("PlayCopDigReactionAnim", 1f);
	}
}
