/*
 * Lets an AI unit step onto the player only when the player is one cell away on exactly one axis
 * and lies roughly ahead of the unit's facing. In every other case it stays put and returns false.
 */
using UnityEngine;


public class AiGrabUnit : BaseUnit {
	private float xDiff;
	private float zDiff;
	private Vector3 temp_destination_x;
	private Vector3 temp_destination_z;
	
	
	public AiGrabUnit()
	{
		unitType = UnitType.AiGrab;
		maxTurns = 1;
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
		
		xDiff = transform.position.x - UnitManager.instance.GetPlayerUnit().transform.position.x;
		zDiff = transform.position.z - UnitManager.instance.GetPlayerUnit().transform.position.z;
		
		temp_destination_x.x += Mathf.Sign(xDiff) * -1f * distance_to_travel;
		temp_destination_z.z += Mathf.Sign(zDiff) * -1f * distance_to_travel;
		
		// The offset is not normalized, so at a one-unit gap the dot equals the cosine of the
		// angle and 0.9 allows about 25 degrees off forward.
		if(Vector3.Dot(transform.forward, UnitManager.instance.GetPlayerUnit().transform.position - transform.position) >0.9f)
		{
			// Truncated gaps must be 1 on one axis and 0 on the other: xDiff 0.4 and zDiff -1.2
			// give 0 and 1, so the z step is taken.
			if(Mathf.Abs((int)zDiff)==1 && Mathf.Abs((int)xDiff) == 0)
			{
				if(Move(temp_destination_z, transform.position))
					return true;
			}
			else if(Mathf.Abs((int)xDiff)==1 &&Mathf.Abs((int)zDiff)==0)
			{			
				if(Move(temp_destination_x, transform.position))
					return true;
			}
		}
		
		return false;
	}
	
}
