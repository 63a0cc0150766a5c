/*
 * Describes one playable character as a ScriptableObject asset: its unlock rule, prefab, age and
 * rarity, with name, likes and bio read from localization by enum name. Ini must run before the
 * unlock state is trusted. It checks the configured unlock rule, calling Debug.Break on bad data.
 * It then reads the saved unlock flag from ES2. SetAsUnlocked writes that flag under a key made of
 * the CharachterUnlocks base identifier plus the enum name.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class CharacterObject : ScriptableObject
{

	public CharType character;

	public CharUnlockCondition unlockCondition;
	public CollectibleType collectilbeNeededToUnlock;
	public int numberOfCollectibleNeeded = 0;
	public int numberOfThreeStarLevelsNeeded = 0;

	public GameObject charPrefab;
	public GameObject charGameObject;

	public int charAge = 0;

	public string charLikes;
	public string charBio;

	public Rarity rareLevel;
	public bool unlocked = false;

	/// <summary>
	/// Always clears the unlock flag first, then sets it only if a save says true, so calling it
	/// twice gives the same result. LevelManager.instance must already exist when the rule is
	/// LevelsWithThreeStars.
	/// </summary>
	public void Ini ()
	{

		unlocked = false;

		if (character == CharType.None) {
			Debug.Log ("CharacterObject: A character is set to None! Fix this!"); 
			Debug.Break ();
		}

		if (unlockCondition == CharUnlockCondition.Collectible) {
			if (collectilbeNeededToUnlock == CollectibleType.None) {
				Debug.Log ("CharacterObject: A char is set to need a collectible to unlock but the collectible it has not been set! Fix this! " + GetCharNameFromType (character)); 
				Debug.Break ();
			}
			if (numberOfCollectibleNeeded <= 0) {
				Debug.Log ("CharacterObject: Collectible value is not valid! Fix this! " + GetCharNameFromType (character)); 
				Debug.Break ();
			}
		}

		if (unlockCondition == CharUnlockCondition.LevelsWithThreeStars) {
			if (numberOfThreeStarLevelsNeeded <= 0) {
				Debug.Log ("CharacterObject: A char is set to need a LevelsWithThreeStars to unlock but it has not set how many! Fix this! " + GetCharNameFromType (character)); 
				Debug.Break ();
			}
			if (numberOfThreeStarLevelsNeeded > LevelManager.instance.TotalLevels ()) {
				Debug.Log ("CharacterObject: A char is set to need a LevelsWithThreeStars to unlock but needs more levels than we have! Fix this! " + GetCharNameFromType (character)); 
				Debug.Break ();
			}
		}

		unlocked = false;

		// The enum-name key is read first and returns early when true.
		if (ES2.Exists (DataStore.GetBaseIdentifier (SaveId.CharachterUnlocks) + character.ToString ())) {
			if (ES2.Load<bool> (DataStore.GetBaseIdentifier (SaveId.CharachterUnlocks) + character.ToString ())) {
				unlocked = true;
				return;
			}
		}

		// A second key built from the localized name is also checked. A true value there is saved
		// again under the enum-name key through SetAsUnlocked.
		if (ES2.Exists (DataStore.GetBaseIdentifier (SaveId.CharachterUnlocks) + GetCharName ())) {
			if (ES2.Load<bool> (DataStore.GetBaseIdentifier (SaveId.CharachterUnlocks) + GetCharName ())) {
				SetAsUnlocked ();
			}
		}
	}

	/// <summary>
	/// Any rarity other than Rare_0 counts as rare.
	/// </summary>
	public bool IsPugRare ()
	{
		if (rareLevel != Rarity.Rare_0) {
			return true;
		} else {
			return false;
		}
	}

	public string GetCharName ()
	{
		return GetCharNameFromType (character);
	}

	public int GetCharAge ()
	{
		return charAge;
	}

	public string GetCharLikes ()
	{
		// The key is the enum name plus a suffix, so Pug_026 looks up "Pug_026_Likes"; the
		// serialized charLikes text is not read here.
		return I2.Loc.ScriptLocalization.Get (character.ToString () + "_Likes");
	}

	public string GetCharBio ()
	{
		return I2.Loc.ScriptLocalization.Get (character.ToString () + "_Bio");
	}

	public string GetCharNameFromType (CharType theChar)
	{
		return I2.Loc.ScriptLocalization.Get (theChar.ToString () + "_Name");
	}

	/// <summary>
	/// Sets the flag and saves it at once, so the unlock survives a restart.
	/// </summary>
	public void SetAsUnlocked ()
	{
		unlocked = true;
		ES2.Save (unlocked, DataStore.GetBaseIdentifier (SaveId.CharachterUnlocks) + character.ToString ());

		Debug.Log ("CharacterObject- SetAsUnlocked - " + character.ToString () + " " + GetCharName ());
	}

	public bool IsUnlocked ()
	{
		return unlocked;
	}
}
