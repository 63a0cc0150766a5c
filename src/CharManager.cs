/*
 * Tracks a list of character assets, which of them are unlocked, and which one the player has
 * selected, keeping the selected list position in ES2 storage under a base identifier. On Awake it
 * keeps a single static instance, points the player unit prefab at the first character, restores
 * the saved position, calls Ini on each character, and unlocks the first one if none is unlocked.
 * UnlockChar chooses what to unlock: first a character earned through collectibles, then one
 * earned through three-star level counts, and otherwise a random locked character with no unlock
 * condition, drawing from the safe-early list while any of those is still locked. Selecting a
 * character saves its position and swaps the unit prefab; callers then either replay the level or
 * refresh the unit and music in place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityToolbag;

public class CharManager : MonoBehaviour {

	//CharManager.instance
	public static CharManager instance;
	/// <summary>
	/// Scratch list reused by UnlockChar and cleared at the start of each call; it collects the
	/// locked candidates for the random pick.
	/// </summary>
	private List<CharacterObject> unlockedChars = new List<CharacterObject>();
	/// <summary>
	/// Position in characters, not in unlockedChars. GetActiveChar and GetPrefabForActiveChar index
	/// with it unchecked, so it must stay below characters.Count.
	/// </summary>
	private int indexOfCurrentlySelectedChar;
	/// <summary>
	/// Only TotalUnlockedChars writes this, and it recounts from zero on every call.
	/// </summary>
	private int countOfUnlockedChars;

	/// <summary>
	/// The saved selection is a position in this list, so reordering it changes which character a
	/// stored index refers to.
	/// </summary>
	[SortableArray] public List<CharacterObject> characters;
	/// <summary>
	/// Entries are matched by CharType, not by reference.
	/// </summary>
	[SortableArray] public List<CharacterObject> safeEarlyCharacters;

	public bool wantsToBugHintPug;

	/// <summary>
	/// The instance check does not return, so SetupCharachters below runs on every instance that
	/// wakes, including one just marked for destruction.
	/// </summary>
	void Awake () {
		if (instance == null){
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}

		SetupCharachters();
	}

	void SetupCharachters(){
		// Runs before the saved index is read, so characters must be non-empty and
		// UnitManager.instance must already be set. SetNewChar later swaps in the selected prefab.
		UnitManager.instance.UpdatePlayerUnitPrefab(characters[0].charPrefab);

 		// With no saved key, selection falls back to position 0, the same character whose prefab
 		// was just applied.
 		if(ES2.Exists(DataStore.GetBaseIdentifier(SaveId.CurrentCharachter))){
			indexOfCurrentlySelectedChar = ES2.Load<int>(DataStore.GetBaseIdentifier(SaveId.CurrentCharachter));
		}else{
			indexOfCurrentlySelectedChar = 0;
			Debug.Log("Unable to load save char!");
		}

		// Ini runs on each character before any unlock state is read below.
		for (int i = 0; i < characters.Count; i++) {
			characters[i].Ini();
		}

		// On a fresh save this leaves the first character unlocked.
		if (AreAllCharsLocked()){
			Debug.Log("SetupCharachters Everything was locked so first char is the one we want");
			characters[0].SetAsUnlocked();
		}
	}
	/// <summary>
	/// A fixed type. IsFreeHintCharUnlocked returns false if this type is not in characters.
	/// </summary>
	public CharType GetFreeHintCharType(){
		return CharType.Pug_019;
	}
	public bool IsFreeHintCharUnlocked(){
		return IsCharUnlocked(GetFreeHintCharType());
	}
	/////////////////////// GETTERS
	public int GetLastSavedCarachter(){
		return indexOfCurrentlySelectedChar;
	}
	/// <summary>
	/// Writes to storage immediately, so each selection change performs one save.
	/// </summary>
	public void SetLastSavedCarachter(int indexOfCharToSave) {
		indexOfCurrentlySelectedChar = indexOfCharToSave;
		ES2.Save (indexOfCurrentlySelectedChar, DataStore.GetBaseIdentifier(SaveId.CurrentCharachter));
	}

	public int GetTotalChars(){	
		return characters.Count;
	}
	/// <summary>
	/// Linear scan. UnlockSpecificChar may call it up to four times after a single unlock.
	/// </summary>
	public int GetTotalUnlockedChars(){
		int totalUnlocked = 0;
		for (int i = 0; i< characters.Count; i++){
			if(characters[i].IsUnlocked()){
				totalUnlocked ++;
			}
		}
		return totalUnlocked;
	}
	public GameObject GetPrefabForActiveChar(){
		return characters[indexOfCurrentlySelectedChar].charPrefab;
	}
	public CharacterObject GetActiveChar(){
		return characters[indexOfCurrentlySelectedChar];
	}
	private bool IsLCharUnlocked(int charIndex){
		return characters[indexOfCurrentlySelectedChar].IsUnlocked();
	}
	/// <summary>
	/// Matches by GetCharName, so entries sharing a name resolve to the first. On a miss it logs
	/// and returns -1, which SetNewChar would then save and use as a list index.
	/// </summary>
	private int GetIndexForCharObject(CharacterObject theChar){
		for (int i = 0; i < characters.Count; i++) {
			if(characters[i].GetCharName() == theChar.GetCharName()){
				return i;
			}
		}
		Debug.LogError("GetIndexForCharObject char not found! " + theChar);
		return -1;
	}
	public int GetIndexForChar(CharType theChar){
		for (int i = 0; i < characters.Count; i++) {
			if(characters[i].character == theChar){
				return i;
			}
		}
		Debug.LogError("GetIndexForChar char not found! " + theChar);
		return -1;
	}
	public bool AreAllCharsUnlocked(){
		for (int i = 0; i< characters.Count; i++){
			if(!characters[i].IsUnlocked()){
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Only characters with the given condition are checked, so this returns true when none have
	/// it.
	/// </summary>
	public bool AreAllCharsUnlocked(CharUnlockCondition unlock){
		for (int i = 0; i< characters.Count; i++){
			if(characters[i].unlockCondition == unlock && !characters[i].IsUnlocked()){
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Returns true for an empty list, which is what makes Awake unlock the first character.
	/// </summary>
	public bool AreAllCharsLocked(){
		for (int i = 0; i< characters.Count; i++){
			if(characters[i].IsUnlocked()){
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Same count as GetTotalUnlockedChars, also cached in countOfUnlockedChars.
	/// </summary>
	public int TotalUnlockedChars(){
		countOfUnlockedChars = 0;
		for (int i = 0; i< characters.Count; i++){
			if(characters[i].IsUnlocked()){
				countOfUnlockedChars ++;
			}
		}

		return countOfUnlockedChars;
	}
	public bool HasAnyCharBeenUnlocked(){
		for (int i = 0; i< characters.Count; i++){
			if(characters[i].IsUnlocked()){
				return true;
			}
		}
		return false;
	}
	//////////////////// UNLOCK CHARS
	public void UnlockSpecificChar(CharType theChar){
		Debug.Log("UnlockSpecificChar unlocking....." + theChar);
		// The loop does not stop at the first match, so every entry of this type is unlocked.
		// Unlocking one that is already unlocked is logged but still proceeds.
		for (int i = 0; i < characters.Count; i++) {
			if(characters[i].character == theChar){
				if(characters[i].IsUnlocked()){
					Debug.Log("UnlockSpecificChar This char was already unlocked! " + theChar);
				}
				characters[i].SetAsUnlocked();
			}
		}

		// Milestones use equality on the count after this call. Going from 9 to 10 reports; going
		// from 10 to 11 does not. Re-unlocking a character while the count sits at 10 matches
		// again.
		if(GetTotalUnlockedChars() == 10){
			Debug.Log ("if the user is logged in they just got the 10 pugs unlocked achievements");
		}else if(GetTotalUnlockedChars() == 25){
			Debug.Log ("if the user is logged in they just got the 25 pugs unlocked achievements");
		}

		// Progress is reported only while signed in, with the ids and values passed as shown.
		if (AchievementsManager.instance.getIsSignedIn()) {
			if(GetTotalUnlockedChars() == 10){
				AchievementsManager.instance.ReportProgressWithGlobalID("10PugsUnlocked", 10);
			}else if(GetTotalUnlockedChars() == 25){
				AchievementsManager.instance.ReportProgressWithGlobalID("25PugsUnlocked", 1);
			}
		}
	}

	private bool IsCharSafeEarlyChar(CharType theChar){
		for (int i = 0; i < safeEarlyCharacters.Count; i++) {
			if(safeEarlyCharacters[i].character == theChar){
				return true;
			}
		}
		return false;
	}

	public bool IsCharUnlocked(CharType theChar){
		for (int i = 0; i < characters.Count; i++) {
			if(characters[i].character == theChar){
				return characters[i].IsUnlocked();
			}
		}
		return false;
	}

	public bool AreAllSafeEarlyCharsUnlocked(){
		for (int i = 0; i < safeEarlyCharacters.Count; i++) {
			if(!IsCharUnlocked(safeEarlyCharacters[i].character)){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// AreAllCharsUnlocked only logs here and execution continues. Collectible unlocks take
	/// priority, then three-star unlocks, then the random pick.
	/// </summary>
	public CharacterObject UnlockChar(){
		if(AreAllCharsUnlocked()){
			Debug.LogError("UnlockRandomChar called but we have nothing to unlock!");
		}

		if(CanAnyCharsBeUnlockedFromCollectibles()){
			return UnlockEligableCharFromCollectibles();
		}

		if(CanAnyCharsBeUnlockedFromThreeStarLevels()){
			return UnlockEligableCharFromThreeStars();
		}

		int randomIndex = -1;
		unlockedChars.Clear ();
		int i;

		// Example: safe list {A, B}, A unlocked, B locked with condition None: B is the only
		// candidate. If every remaining safe character has another unlock condition, the list
		// stays empty and the error branch below runs.
		if (!AreAllSafeEarlyCharsUnlocked()){
			for (i = 0; i < characters.Count; i++) {
				if(!IsCharUnlocked(characters[i].character) && characters[i].unlockCondition == CharUnlockCondition.None && IsCharSafeEarlyChar(characters[i].character)){
					unlockedChars.Add(characters[i]);
				}
			}
		}else{
			for (i = 0; i < characters.Count; i++) {
				if(!IsCharUnlocked(characters[i].character) && characters[i].unlockCondition == CharUnlockCondition.None){
					unlockedChars.Add(characters[i]);
				}
			}
		}

		if(unlockedChars.Count > 0){
			// Range with int arguments excludes the maximum, so the pick is 0 to Count-1.
			randomIndex = UnityEngine.Random.Range(0, unlockedChars.Count);
			UnlockSpecificChar(unlockedChars[randomIndex].character);
			return unlockedChars[randomIndex];
		}else{
			Debug.LogError("UnlockRandomChar Trying to return empy char!");

			// Debug.Break pauses the editor. A blank CharacterObject that is not in characters is
			// returned instead of null.
			Debug.Break();
			CharacterObject newCharObj = ScriptableObject.CreateInstance("CharacterObject") as CharacterObject;
			return newCharObj;
		}
	}
	public void RestartLevelWithNewChar(CharacterObject newChar){
		// Saving and swapping the prefab first means the replay starts with the new character.
		SetNewChar(newChar);
		Control.instance.ReplayCurrentLevelWithNewCharachter();
	}
	public void UpdatePlayerUnitInPlace(CharacterObject newChar){
		// The unit is refreshed after the prefab swap, and music is then chosen from the newly
		// active character.
		SetNewChar(newChar);
		UnitManager.instance.UpdatePlayerUnit();
		PlayInGameMusicForActiveChar();
	}
	public void SetNewChar(CharacterObject newChar){
		SetLastSavedCarachter(GetIndexForCharObject(newChar));
		// Looks the index up a second time rather than reusing the one just saved.
		UnitManager.instance.UpdatePlayerUnitPrefab(characters[GetIndexForCharObject(newChar)].charPrefab);
	}
	public void PlayInGameMusicForSpecifcChar(CharType theChar){
		// Each case sets the Radio_Music switch on this object. Types without a case get Default,
		// and two types share Halloween.
		switch (theChar) {
		case CharType.Pug_026:
			AkSoundEngine.SetSwitch("Radio_Music", "Off", this.gameObject);
			break;
		case CharType.Pug_029:
			AkSoundEngine.SetSwitch("Radio_Music", "Surf", this.gameObject);
			break;
		case CharType.Pug_030:
			AkSoundEngine.SetSwitch("Radio_Music", "Halloween", this.gameObject);
			break;
		case CharType.Pug_040:
			AkSoundEngine.SetSwitch("Radio_Music", "Noir", this.gameObject);
			break;
		case CharType.Pug_043:
			AkSoundEngine.SetSwitch("Radio_Music", "Kung_Fu", this.gameObject);
			break;
		case CharType.Pug_045:
			AkSoundEngine.SetSwitch("Radio_Music", "EDM", this.gameObject);
			break;
		case CharType.Pug_049:
			AkSoundEngine.SetSwitch("Radio_Music", "Pirate", this.gameObject);
			break;
		case CharType.Pug_050:
			AkSoundEngine.SetSwitch("Radio_Music", "Halloween", this.gameObject);
			break;
		case CharType.Pug_005:
			AkSoundEngine.SetSwitch("Radio_Music", "Soul", this.gameObject);
			break;
		case CharType.Pug_012:
			AkSoundEngine.SetSwitch("Radio_Music", "Punk", this.gameObject);
			break;
		default:
			AkSoundEngine.SetSwitch("Radio_Music", "Default", this.gameObject);
			break;
		}
	}
	public void PlayInGameMusicForActiveChar(){
		PlayInGameMusicForSpecifcChar(GetActiveChar().character);
	}
	public bool CanAnyCharsBeUnlockedFromCollectibles(){
		for (int i = 0; i < characters.Count; i++) {
			// Uses the same test as UnlockEligableCharFromCollectibles, so when UnlockChar sees
			// true here that method finds a match.
			if(!characters[i].IsUnlocked() && characters[i].unlockCondition == CharUnlockCondition.Collectible &&
			   PrizeManager.instance.DoesPlayerMeetCollectibleRequirements(characters[i].collectilbeNeededToUnlock, characters[i].numberOfCollectibleNeeded)){
				return true;
			}
		}
		return false;
	}
	public bool CanAnyCharsBeUnlockedFromThreeStarLevels(){
		for (int i = 0; i < characters.Count; i++) {
			// Queries LevelManager for the three-star count on every locked candidate.
			if(!characters[i].IsUnlocked() && characters[i].unlockCondition == CharUnlockCondition.LevelsWithThreeStars &&
			   LevelManager.instance.LevelsWithThreeStars() >= characters[i].numberOfThreeStarLevelsNeeded){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first qualifying character in list order without unlocking it. With no match it
	/// returns a blank instance and logs nothing.
	/// </summary>
	public CharacterObject GetCharThatCanBeUnlockedFromThreeStarLevels(){
		for (int i = 0; i < characters.Count; i++) {
			if(!characters[i].IsUnlocked() && characters[i].unlockCondition == CharUnlockCondition.LevelsWithThreeStars &&
			   LevelManager.instance.LevelsWithThreeStars() >= characters[i].numberOfThreeStarLevelsNeeded){
				return characters[i];
			}
		}
		CharacterObject newCharObj = ScriptableObject.CreateInstance("CharacterObject") as CharacterObject;
		return newCharObj;
	}

	public CharacterObject UnlockEligableCharFromCollectibles(){
		for (int i = 0; i < characters.Count; i++) {
			if(!characters[i].IsUnlocked() && characters[i].unlockCondition == CharUnlockCondition.Collectible &&
			   PrizeManager.instance.DoesPlayerMeetCollectibleRequirements(characters[i].collectilbeNeededToUnlock, characters[i].numberOfCollectibleNeeded)){
				// Unlocks the first qualifying character in list order; later ones wait for later
				// calls.
				UnlockSpecificChar(characters[i].character);
				return characters[i];
			}
		}
		Debug.LogError("GetCharUnlockedFromCollectibles Trying to return empy char!");
		
		Debug.Break();
		CharacterObject newCharObj = ScriptableObject.CreateInstance("CharacterObject") as CharacterObject;
		return newCharObj;
	}
	public CharacterObject UnlockEligableCharFromThreeStars(){
		for (int i = 0; i < characters.Count; i++) {
			// Same test as CanAnyCharsBeUnlockedFromThreeStarLevels, which UnlockChar checks
			// before calling here.
			if(!characters[i].IsUnlocked() && characters[i].unlockCondition == CharUnlockCondition.LevelsWithThreeStars &&
			   LevelManager.instance.LevelsWithThreeStars() >= characters[i].numberOfThreeStarLevelsNeeded){
				UnlockSpecificChar(characters[i].character);
				return characters[i];
			}
		}
		Debug.LogError("UnlockEligableCharFromThreeStars Trying to return empy char!");

		Debug.Break();
		CharacterObject newCharObj = ScriptableObject.CreateInstance("CharacterObject") as CharacterObject;
		return newCharObj;
	}
	public CharacterObject GetCharUnlockedWithCollectilbe(CollectibleType theCollectible){
		for (int i = 0; i < characters.Count; i++) {
			// Ignores unlock state and returns the first character whose condition is Collectible
			// and whose required collectible matches.
			if(characters[i].unlockCondition == CharUnlockCondition.Collectible && characters[i].collectilbeNeededToUnlock == theCollectible){
				return characters[i];
			}
		}
		Debug.LogError("GetCharUnlockedWithCollectilbe Can't find a char that unlocks with collectilbe " + theCollectible);
		Debug.Break();
		CharacterObject newCharObj = ScriptableObject.CreateInstance("CharacterObject") as CharacterObject;
		return newCharObj;
	}
}
