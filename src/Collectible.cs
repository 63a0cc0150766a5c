/*
 * Tracks how many times one collectible type has been collected, loading and saving the count in
 * ES2. The key comes from the Collectible base identifier plus the name PrizeManager gives the
 * type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class Collectible : MonoBehaviour
{

	public CollectibleType thisCollectible;
	public int timesCollected = 0;

	public Sprite collectibleImg;

	/// <summary>
	/// A type of None stops here, so the count stays 0 and no key is written. Otherwise a missing
	/// save is created with 0, so later loads always find it.
	/// </summary>
	void Start ()
	{
		if (thisCollectible == CollectibleType.None) {
			Debug.Log ("Collectible: Not set the Collectible type!"); 
			Debug.Break (); 
			return;
		}

		if (ES2.Exists (GetSavePath ())) {
			timesCollected = ES2.Load<int> (GetSavePath ());
		} else {
			timesCollected = 0;
			ES2.Save (timesCollected, GetSavePath ());
		}
	}

	public void SetCollected ()
	{
		timesCollected += 1;
		ES2.Save (timesCollected, GetSavePath ());
	}

	/// <summary>
	/// Depends on PrizeManager.instance, which must exist before Start or SetCollected runs.
	/// </summary>
	string GetSavePath ()
	{
		return DataStore.GetBaseIdentifier (SaveId.Collectible) + GetName ();
	}

	public string GetName ()
	{
		return PrizeManager.instance.GetCollectibleName (thisCollectible);
	}

	public int GetTimesCollected ()
	{
		return timesCollected;
	}
}
