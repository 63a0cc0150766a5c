/*
 * Player unit that reads an input direction each turn and asks Move for a step of
 * distance_to_travel along x or z. It then animates the step as an arc rather than a straight
 * lerp, and drives the Animator triggers. Finishing a turn clears the turn count and sends the
 * distance to the level goal to the audio engine.
 */
using UnityEngine;

public class PlayerUnit : BaseUnit {

	private Vector3 tempDestination;
	private Vector3 centerOffSet = new Vector3(0f, 1f, 0f);
	private UnitMoveDirection playerMoveDirection;

	private Vector3 			center;
	public	Animator animator;

	private float pugDistance;

	public 	 PlayerUnit()
	{	
		unitType 	= UnitType.Player;
		maxTurns 	= 1; 
	}
	
	void Start()
	{
		animator = GetComponentInChildren<Animator>();
	}

	public void ResetAnimation()
	{
		animator.Play("Empty");
		animator.transform.localPosition = Vector3.zero;
		animator.transform.localRotation = Quaternion.identity;
	}

	override public void ResetAfterTurn()
	{
		base.ResetAfterTurn();

		maxTurns = 1; 
	}

	override public void TurnComplete()
	{
		base.TurnComplete();

		turnsTaken 		= 0;

		RefreshPugDistance();
	}

	override public void UpdateMovement()
	{		
		transform.forward = lerpDestination - lerpStart;
		
		currentLerpTime += Time.deltaTime;
		
		if(currentLerpTime > unitLerpTime)
		{
			currentLerpTime = unitLerpTime;
		}

		// Slerps around a pivot placed below the midpoint. With a step of 1.25, an offset of 1
		// lifts the peak by about 0.18, while the FenceJump offset of 0.1 makes the vectors nearly
		// opposite and lifts it by about 0.53, giving a higher hop.
		center = (lerpStart + lerpDestination) * 0.5F;
		
		if(IsPowerupActive(PowerupType.FenceJump))
		{
			centerOffSet.y = 0.1f;
		}
		else
		{
			centerOffSet.y = 1f;
		}

		center -= centerOffSet;
		
		transform.position = Vector3.Slerp(lerpStart - center, lerpDestination - center, currentLerpTime/unitLerpTime);
		transform.position += center;
	}

	public void RefreshPugDistance()
	{
		pugDistance = Vector3.Distance(UnitManager.instance.GetPlayerUnit().transform.position, LevelManager.instance.GetCurrrentLevelGoal().position);
		AkSoundEngine.SetRTPCValue("Pug_Distance", pugDistance);
	}

	override public void OnMoveStart()
	{
		base.OnMoveStart();

		animator.Play("Empty");
		animator.transform.localPosition = Vector3.zero;
		animator.transform.forward = transform.forward;
		animator.SetTrigger("MoveStart");
	}

	public void OnDoLevelStartJump()
	{
		animator.SetTrigger("LevelStart");
	}

	override public bool ProccessStartMove()
	{
		// The base call always returns false, and its result is ignored.
		base.ProccessStartMove();

		playerMoveDirection = InputManager.instance.GetPlayerInputDirection();

		if(playerMoveDirection == UnitMoveDirection.None)
		{
			return(false);
		}

		if(isUsingSandpit)
		{
			return(false);
		}
		
		tempDestination = transform.position;
		
		// Up and Down move along x, and Left and Right move along z.
		if(playerMoveDirection == UnitMoveDirection.Up)
		{
			tempDestination.x = tempDestination.x + distance_to_travel;
		}
		else if(playerMoveDirection == UnitMoveDirection.Down)
		{
			tempDestination.x = tempDestination.x - distance_to_travel;
		}
		else if(playerMoveDirection == UnitMoveDirection.Left)
		{
			tempDestination.z = tempDestination.z - distance_to_travel;
		}
		else if(playerMoveDirection == UnitMoveDirection.Right)
		{
			tempDestination.z = tempDestination.z + distance_to_travel;
		}
		

		return(Move(tempDestination, transform.position));
	}

	public void PlayLevelWonCelebrations()
	{
		if(animator)
		{
			animator.SetTrigger("LevelHasBeenWon");
		}
	}

	public void PlayDigAnim()
	{
		if(animator)
		{
			animator.SetTrigger("Dig");
		}
	}

}
