/*
 * Gives an object a 0 to 1 weight based on its distance to the player unit.
 */
using UnityEngine;

public class CameraObjectOfInterest : MonoBehaviour 
{
	private const float maxWeight = 1.0f;
	private const float minWeight = 0.0f;
	
	public float weight = 0.0f;
	public float distance = 0.0f;
	public bool isPlayerPug = false;
	public float limit = 5.0f;

	/// <summary>
	/// A zero weight set in the Inspector is treated as unset and becomes 1.
	/// </summary>
	void Start () 
	{
		if(weight == 0.0f)
			weight = 1.0f;
			
		CalculateWeight();
	}
	
	/// <summary>
	/// Returns early, keeping the old weight, if there is no UnitManager, no player unit, or no
	/// active gameplay.
	/// </summary>
	public void CalculateWeight()
	{
		if(!UnitManager.instance)
			return;
			
		if(!UnitManager.instance.GetPlayerUnit())
			return;
		
		if(Control.instance.gameState != GameState.Playing)
		return;
		
		distance = Vector3.Distance(this.transform.position, UnitManager.instance.GetPlayerUnit().transform.position);
		
		// The player object uses 0.5 until the first move, then 1.
		if(isPlayerPug)
		{
			if(LevelManager.instance.movesTakenOnCurrentLevelPlay < 1)
				weight = 0.5f;
			else
				weight = 1.0f;
		}
		else
		{
			// Falls off linearly with distance: at limit 5, a distance of 2 gives 0.6, and a
			// distance of 7 gives −0.4, which the clamps below raise to 0.
			weight = 1.0f - Vector3.Distance(this.transform.position, UnitManager.instance.GetPlayerUnit().transform.position) / limit;
		}
		
		if(weight < 0.0f)
			weight = 0.0f;
		
		if(weight > 1.0f)
			weight = 1.0f;
	}
	
	public float GetWieght()
	{
		CalculateWeight();
		
		return weight;
	}
}
