/*
 * AI unit that turns 90 degrees about its vertical axis each turn and, if the player stands right
 * in front of it, steps onto the player's tile. ProccessStartMove sets the next target yaw and
 * checks for the player before turning. UpdateMovement then either steps at once or rotates first
 * and checks one more time. IsUnitAtDestination follows the same branches, and ResetAfterTurn
 * snaps angles to multiples of 90 and clears the per-turn flags.
 */
using UnityEngine;

public class AiRotateUnit : BaseUnit {

	private Quaternion targetRotation;
	private Vector3 clampedRotation;
	private float xDiff;
	private float zDiff;
	private Vector3 temp_destination_x;
	private Vector3 temp_destination_z;

	public bool playerToCapture;
	public bool testedForPlayerToCapture;
	public bool rotationStarted;
	public bool rotationEnded;

	public float turningRate = 90f;

	public AiRotateUnit()
	{	
		unitType 	= UnitType.AiRotate;

		maxTurns 	= 1; 
	}

	/// <summary>
	/// Rounds each Euler angle to the nearest multiple of 90, so 134 becomes 90 and 136 becomes
	/// 180, and small turning errors do not build up over turns.
	/// </summary>
	void ClampRotationAngle()
	{
		clampedRotation = transform.eulerAngles;
		
		clampedRotation.x = Mathf.Round(clampedRotation.x/90) * 90;
		clampedRotation.y = Mathf.Round(clampedRotation.y/90) * 90;
		clampedRotation.z = Mathf.Round(clampedRotation.z/90) * 90;
		
		transform.eulerAngles = clampedRotation;
	}

	void Start() 
	{
		ClampRotationAngle();

		targetRotation = transform.rotation;
	}

	override public void ResetAfterTurn() 
	{
		base.ResetAfterTurn();

		maxTurns = 1;

		ClampRotationAngle();

		targetRotation = transform.rotation;

		rotationEnded 				= false;
		rotationStarted 			= false;
		playerToCapture 			= false;
		testedForPlayerToCapture 	= false;
	}

	override public bool IsUnitAtDestination() 
	{
		// The player was found before turning, so the unit moves without rotating and only arrival
		// counts.
		if(!rotationStarted && playerToCapture)
		{
			return(base.IsUnitAtDestination());
		}

		return(IsRotationComplete() && testedForPlayerToCapture && (!playerToCapture || base.IsUnitAtDestination()));
	}

	private bool IsRotationComplete()
	{
		Quaternion currRot = transform.rotation;
		Vector3 euler = currRot.eulerAngles;

		// Only yaw is compared, with a tolerance of 5 degrees.
		return(Mathf.Abs(euler.y - targetRotation.eulerAngles.y) <= 5f);
	}

	/// <summary>
	/// Left empty so that MoveComplete does not snap the position to lerpDestination.
	/// </summary>
	public override void ForceSetAiUnitAtDestination() 
	{	
	}

	bool CheckForPlayer()
	{
		lerpDestination = transform.position;
		
		temp_destination_x = transform.position;
		temp_destination_z = transform.position;

		xDiff = transform.position.x - UnitManager.instance.GetPlayerUnit().transform.position.x;
		zDiff = transform.position.z - UnitManager.instance.GetPlayerUnit().transform.position.z;
		// Steps distance_to_travel toward the player on each axis. For example, x 5 against a
		// player at x 3.75 gives xDiff 1.25 and a target x of 3.75.
		temp_destination_x.x += (Mathf.Sign(xDiff) * -1f) * distance_to_travel;
		temp_destination_z.z += (Mathf.Sign(zDiff) * -1f) * distance_to_travel;

		if(Vector3.Dot(transform.forward, (UnitManager.instance.GetPlayerUnit().transform.position - transform.position)) > 0.9f)
		{
			// The truncated differences must be exactly 1 on one axis and 0 on the other.
			if(Mathf.Abs((int)zDiff) == 1 && Mathf.Abs((int)xDiff) == 0 && Move(temp_destination_z, transform.position))
			{
				return true;
			}

			if(Mathf.Abs((int)xDiff) == 1 && Mathf.Abs((int)zDiff) == 0 && Move(temp_destination_x, transform.position))
			{
				return true;
			}
		}

		return false;
	}

	override public bool ProccessStartMove()
	{
		if(Vector3.Distance(transform.position, UnitManager.instance.GetPlayerUnit().transform.position) < 0.1f)
		{	
			return false;
		}

		targetRotation = targetRotation * Quaternion.Euler(0, 90, 0);

		OnMoveStart();

		playerToCapture = CheckForPlayer();

		return true;
	}

	override public void UpdateMovement()
	{			
		if(!rotationStarted && playerToCapture)
		{
			base.UpdateMovement();
		}
		else
		{
			if(!IsRotationComplete())
			{
				rotationStarted = true;

				transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, turningRate * Time.deltaTime);
			}
			else
			{ 
				rotationEnded = true;

				if(!testedForPlayerToCapture)
				{
					playerToCapture = CheckForPlayer(); 
					testedForPlayerToCapture = true;
				}

				if(playerToCapture)
				{    
					base.UpdateMovement();
				}
			}
		}
	}
}
