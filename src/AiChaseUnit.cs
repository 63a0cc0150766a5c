/*
 * Moves an AI unit one step toward the player unit per call, trying the z axis before the x axis,
 * and returns true only when Move accepts a step.
 */
using UnityEngine;


public class AiChaseUnit : BaseUnit {
	private float xDiff;
	private float zDiff;
	private Vector3 temp_destination_x;
	private Vector3 temp_destination_z;
	
	
	public AiChaseUnit()
	{
		unitType = UnitType.AiChase;
		maxTurns = 2;
	}
	
	public override bool ProccessStartMove()
	{
		if (Vector3.Distance (transform.position, UnitManager.instance.GetPlayerUnit().transform.position)<0.1f) 
		{
			return false;
		}
		
		lerpDestination = transform.position;
		
		temp_destination_x = transform.position;
		temp_destination_z = transform.position;
		
		// The differences point from the player to this unit, so negating their sign steps toward
		// the player: xDiff = 3 gives a move of -distance_to_travel on x.
		xDiff = transform.position.x - UnitManager.instance.GetPlayerUnit().transform.position.x;
		zDiff = transform.position.z - UnitManager.instance.GetPlayerUnit().transform.position.z;
		
		temp_destination_x.x += Mathf.Sign(xDiff) * -1f * distance_to_travel;
		temp_destination_z.z += Mathf.Sign(zDiff) * -1f * distance_to_travel;
		
		
		// The int cast truncates, so a gap under 1 (such as 0.8) counts as aligned and that axis
		// is skipped; if the z step is refused, x is tried next.
		if((int)zDiff!=0)
		{
			if(Move(temp_destination_z, transform.position))
				return true;
		}
		
		if((int)xDiff!=0)
		{
			if(Move(temp_destination_x, transform.position))
				return true;
		}
		
		return false;
	}
	
}
