/*
 * Grid movement queries built on raycasts and flat distance checks. These cover whether a tile
 * holds an AI unit, whether a wall tagged blocker stands in the way, and what kind of tile lies
 * under a point. UpdateUnitMovement steps a unit and turns it to face its move. The RaycastHit and
 * the two Vector2 fields are shared statics reused by every call, so each result is read before
 * the next call overwrites them.
 */
using UnityEngine;

public static class UnitHelper {

	static Vector2 unitPosition;
	static Vector2 otherUnitPosition;

	static float target_distance = 0.2f;

	static RaycastHit hit = new RaycastHit ();

	public static bool IsTileOccupiedByUnit(Vector3 tileLocation, UnitType unit) {
		// Scans every entry of aiUnits and skips destroyed or null ones. The first unit within
		// target_distance on the ground plane returns true.
		for (int i = 0; i < UnitManager.instance.aiUnits.Count; i++) {
			if (UnitManager.instance.aiUnits [i] && IsUnitAtDestination (UnitManager.instance.aiUnits [i], tileLocation)) {
				return true;
			}
		}
		return false;
	}

	public static bool IsTileOccupiedByAnyUnit(Vector3 tileLocation) {
		if(IsTileOccupiedByUnit(tileLocation, UnitType.AiRotate)) {
			return true;
		}
		if(IsTileOccupiedByUnit(tileLocation, UnitType.AiChase)) {
			return true;
		}
		if(IsTileOccupiedByUnit(tileLocation, UnitType.AiPatrol)) {
			return true;
		}
		if (IsTileOccupiedByUnit (tileLocation, UnitType.AiGrab)) {
			return true;
		}
		return false;
	}

	public static bool IsDestinationBlocked(Vector3 destinationPosition, Vector3 startingPosition) {
		
		// Casts at most one unit from the start toward the destination. Only the first collider
		// hit is checked, and only the blocker tag counts as blocked.
		if(Physics.Raycast (startingPosition, destinationPosition - startingPosition, out hit, 1.0f)) {
			if(hit.collider.gameObject.tag == "blocker") {
				return true;
			}
		}
		return false;
	}
		
	public static bool IsCurrentPlayerTileSandpit () {
		if (UnitManager.instance.GetPlayerUnit ()) {
			// Looks one unit straight down from the player; with no player unit the result is
			// false.
			if (Physics.Raycast (UnitManager.instance.GetPlayerUnit ().transform.position, Vector3.down, out hit, 1.0f)) {
				if (hit.collider.gameObject.tag == "tile_sandpit") {
					return true;
				}
			}
		}
		return false;
	}

	public static TileType IsDestinationTileValid(Vector3 destinationPosition) 
	{
		// Starting 2 below and casting 3 up finds colliders from 2 below to 1 above the
		// destination. Units and hint or solution objects standing on a tile still count as a
		// plain tile.
		destinationPosition.y -= 2.0f;
		if(Physics.Raycast (destinationPosition, Vector3.up, out hit, 3.0f)) {
			if(hit.collider.gameObject.tag == "tile" || 
				hit.collider.gameObject.tag == "Hint" || 
				hit.collider.gameObject.tag == "SolutionObject" ||
				hit.collider.gameObject.tag == "unit") 
			{
				return TileType.Tile;
			} else if(hit.collider.gameObject.tag == "tile_sandpit") {
				return TileType.TileSandpit;
			}
		}
		return TileType.None;
	}

	public static bool IsNiceTravelDestination(Vector3 destinationPosition, Vector3 startingPosition) {
		// A destination is acceptable only when nothing tagged blocker is in the way and some
		// tile-type collider is found there.
		if(IsDestinationBlocked(destinationPosition, startingPosition) || IsDestinationTileValid(destinationPosition)==TileType.None){
			return false;
		}
		return true;
	}

	public static void UpdateUnitMovement(GameObject unit, Vector3 movement) {
		// The two position terms cancel, so forward becomes the movement vector itself and the
		// unit faces the way it steps.
		unit.transform.forward = unit.transform.position - unit.transform.position + movement;
		unit.transform.position = unit.transform.position + movement;
	}

	public static bool IsUnitAtDestination(GameObject unit, Vector3 desination) {
		unitPosition.x = unit.transform.position.x;
		// Height is ignored: x and z are copied into the vector's x and y.
		unitPosition.y = unit.transform.position.z;

		otherUnitPosition.x = desination.x;
		otherUnitPosition.y = desination.z;
			
		// A unit at (1, 5, 1.1) against (1, 0, 1) is 0.1 apart, within 0.2, so this returns true.
		return Vector2.Distance (otherUnitPosition, unitPosition) <= target_distance ? true : false;
	}
		
	public static bool IsUnitNear(GameObject unit, Vector3 desination, float distance) {
		unitPosition.x = unit.transform.position.x;
		unitPosition.y = unit.transform.position.z;
			
		otherUnitPosition.x = desination.x;
		otherUnitPosition.y = desination.z;
			
		// Same flat x-z comparison as IsUnitAtDestination, but the caller supplies the radius.
		return Vector2.Distance (otherUnitPosition, unitPosition) <= distance ? true : false;
	}
}
