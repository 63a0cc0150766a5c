/*
 * Base behaviour for grid units: it holds the turn counters, the movement lerp state, the current
 * tile type and the active powerups. Move checks a destination through UnitHelper, then records
 * the start and end points and calls OnMoveStart. UpdateMovement lerps between them each frame
 * over unitLerpTime, and MoveComplete ends the move. Subclasses choose destinations in
 * ProccessStartMove. ResetAfterTurn runs between turns and ResetStartOfLevel runs on a restart.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseUnit : MonoBehaviour {
	
	public UnitType unitType;
	public FootstepAudio footstepAudio;

	public int 	maxTurns				= 2;
	public int 	turnsTaken;
	public bool isMoving;
	public bool isTurnComplete;

	public float 	distance_to_travel		= 1.25f;
	protected float 	currentLerpTime;
	protected float 	unitLerpTime 			= 0.15f;

	public Vector3 		lerpDestination 		= Vector3.zero;
	public Vector3 		lerpStart 				= Vector3.zero;

	private 	TileType 	destinationTestTileType;

	public TileType 				currentTileType;
	public bool 					beenInSandpit;
	public bool 					isUsingSandpit;

	public List<PowerupType> 	activePowerups = new List<PowerupType>();

	public BaseUnit()
	{
	}

	void Awake()
	{
		footstepAudio = GetComponent<FootstepAudio>();

		// Calls the virtual reset, so subclass overrides set their own maxTurns before the first
		// turn.
		ResetAfterTurn();
	}

	//Used between actual turns
	public virtual void ResetAfterTurn()
	{
		turnsTaken 		= 0;
		
		maxTurns 		= 2;
		
		isMoving		= false;
		
		lerpDestination = Vector3.zero;
		lerpStart 		= Vector3.zero;
		
		currentLerpTime = 0f;

		isTurnComplete 	= false;
	}

	//Used when restarting a level
	public virtual void ResetStartOfLevel()
	{
		activePowerups.Clear();

		beenInSandpit 	= false;
		isUsingSandpit 	= false;
	}

	public bool IsMoving()
	{
		return(isMoving);
	}

	public void MoveComplete()
	{
		// The base version snaps the unit exactly onto lerpDestination, and subclasses may
		// override it.
		ForceSetAiUnitAtDestination();
		isMoving = false;
	}

	public virtual void TurnComplete()
	{
		isTurnComplete = true;
	}

	public bool CanUnitTakeAnotherTurn()
	{
		return((turnsTaken < maxTurns));
	}

	public int TurnsRemaining()
	{
		return(maxTurns - turnsTaken);
	}

	public void IncrementTurnsTaken()
	{
		turnsTaken += 1;
	}


	public virtual void ForceSetAiUnitAtDestination()
	{	
		transform.position = lerpDestination;
	}

	public virtual void OnMoveStart()
	{
		isMoving = true;
		isTurnComplete = false;

		if(unitType == UnitType.Player)
		{
			// The player's sound event is named after the active character, and other units post a
			// fixed event ID.
			AkSoundEngine.PostEvent(CharManager.instance.GetActiveChar().character.ToString(), this.gameObject);
		}
		else
		{
			AkSoundEngine.PostEvent(2565839129u, this.gameObject);
		}

		// Move sets currentTileType before calling this, so the check sees the destination tile.
		if(IsUnitStandingOnSandpit())
		{
			beenInSandpit = true;
		}
	}

	public virtual void UpdateMovement()
	{
		transform.forward = lerpDestination - lerpStart;

		currentLerpTime += Time.deltaTime;

		// Clamping keeps the ratio at 1 or below. With the 0.15 s lerp time, the unit is halfway
		// after 0.075 s.
		if(currentLerpTime > unitLerpTime)
		{
			currentLerpTime = unitLerpTime;
		}

		transform.position = Vector3.Lerp(lerpStart, lerpDestination, currentLerpTime/unitLerpTime);
	}

	public bool Move(Vector3 destination, Vector3 startingPos)
	{
		// Player and patrol units may move onto occupied tiles, and all other units are refused.
		if(unitType != UnitType.Player && unitType != UnitType.AiPatrol && UnitHelper.IsTileOccupiedByAnyUnit(destination))
		{
			return false;
		}
		

		// FenceJump skips the blocking check, but the tile must still be valid, and a result of
		// None means invalid.
		if(!UnitHelper.IsDestinationBlocked(destination, startingPos) || IsPowerupActive(PowerupType.FenceJump))
		{
			destinationTestTileType = UnitHelper.IsDestinationTileValid(destination);
			if(destinationTestTileType != TileType.None)
			{
				currentTileType = destinationTestTileType;
				lerpDestination = destination;
				lerpStart = startingPos;

				currentLerpTime = 0f;

				OnMoveStart();
				
				return true;
			}
		}

		return false;
	}

	public bool IsUnitStandingOnSandpit()
	{
		return(currentTileType == TileType.TileSandpit);
	}

	public bool HasUnitEverStootOnSandpit()
	{
		return(beenInSandpit);
	}

	public virtual bool IsUnitAtDestination()
	{
		return(UnitHelper.IsUnitAtDestination(this.gameObject, lerpDestination));
	}

	public virtual bool ProccessStartMove()
	{
		return(false);
	}

	public void SetPowerupActive(PowerupType powerup)
	{
		if(!IsPowerupActive(powerup))
		{
			activePowerups.Add(powerup);

			if(powerup == PowerupType.DoubleMove)
			{
				// DoubleMove raises the allowance to 2 until ResetAfterTurn sets maxTurns again.
				maxTurns = 2;
			}
		}
	}

	public bool IsPowerupActive(PowerupType powerup)
	{
		for(int i = 0; i < activePowerups.Count; i++)
		{
			if(activePowerups[i] == powerup)
			{
				return(true);
			}
		}

		return(false);
	}

	public bool IsAnyPowerupActive()
	{
		return(activePowerups.Count > 0);
	}

}
