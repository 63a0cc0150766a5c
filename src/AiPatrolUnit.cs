/*
 * Walks an AI unit back and forth between the patrolStart and patrolEnd objects of its
 * PatrolObject, one axis step per call. The player only matters in that no move is made when
 * standing on the player. SetUnitPatrolPathData must run before the first ProccessStartMove, which
 * reads patrolPathData.
 */
using UnityEngine;


public class AiPatrolUnit : BaseUnit {
	private PatrolObject patrolPathData;
	private float xDiff;
	private float zDiff;
	private Vector3 patrolStart;
	private Vector3 patrolEnd;
	/// <summary>
	/// Starts at the origin, so until the unit is found standing on either end it heads toward
	/// world zero.
	/// </summary>
	private Vector3 patrolPathDestination = Vector3.zero;
	
	private Vector3 temp_destination_x;
	private Vector3 temp_destination_z;
	
	
	public AiPatrolUnit()
	{
		unitType = UnitType.AiPatrol;
		maxTurns = 1;
	}

	public void SetUnitPatrolPathData(PatrolObject pathData)
	{
		patrolPathData = pathData;
	}

	public override void ResetAfterTurn ()
	{
		base.ResetAfterTurn ();
		// Puts maxTurns back to 1 after the base reset, so a change made to it during a turn lasts
		// only that turn.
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

		patrolStart = patrolPathData.patrolStart.transform.position;
		patrolEnd = patrolPathData.patrolEnd.transform.position;

		// The target flips only while standing on an end, so between ends the unit keeps heading
		// for the end chosen last.
		if(UnitHelper.IsUnitAtDestination(this.gameObject, patrolStart))
		{
			patrolPathDestination = patrolEnd;
		}
		else if(UnitHelper.IsUnitAtDestination(this.gameObject, patrolEnd))
		{
			patrolPathDestination = patrolStart;
		}

		xDiff = transform.position.x - patrolPathDestination.x;
		zDiff = transform.position.z - patrolPathDestination.z;
		
		temp_destination_x.x += Mathf.Sign(xDiff) * -1f * distance_to_travel;
		temp_destination_z.z += Mathf.Sign(zDiff) * -1f * distance_to_travel;
		
		// Unlike the chase unit, a refused z step returns false at once and x is not tried.
		if((int)zDiff!=0)
		{
			return Move(temp_destination_z, transform.position);	
		}
		
		if((int)xDiff!=0 )
		{
			return Move(temp_destination_x, transform.position);
		}
		
		return false;
	}
	
}
