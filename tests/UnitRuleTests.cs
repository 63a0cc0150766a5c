/*
 * Starts single levels that each hold one cop or one powerup and steps the pug with move commands.
 * It then asserts the cop's cell or facing, the pug's cell, the turn and game state, and whether
 * the level is completed. A capture shows up as the "BustedMenu" state.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of moves and turns: each cop's rule, and what each powerup lets the pug do.
/// </summary>
public class UnitRuleTests : GameTest
{
	/// <summary>
	/// Cell of the first AI unit, in the same "row,column" string form as Pug.
	/// </summary>
	string Cop
	{
		get { return game.CellOf(UnitManager.instance.GetAiUnit(0)); }
	}

	[Fact]
	public void Chase_LinesUpWithThePugsColumnFirst_AndAFenceCostsItAStep()
	{
		Boot();
		StartLevel(9);
		Play("up", "up");
		// After two turns the cop has moved along its row to "3,0".
		Assert.Equal("3,0", Cop);
		Play("right");
		// Across to the pug's column, then the fence at 2,1 stops the step up.
		Assert.Equal("3,1", Cop);
		Play("up", "right");
		// Once lined up with the pug's column, the cop steps up to "2,2".
		Assert.Equal("2,2", Cop);
	}

	[Fact]
	public void Grab_TakesOnlyAPugStraightAheadOfIt()
	{
		Boot();
		StartLevel(6);
		Play("up", "right");
		Assert.Equal("1,2", Cop);
		// Standing diagonally at "1,2", the cop has not taken the pug and play goes on.
		Assert.Equal(GameState.Playing, Control.instance.gameState);

		Play("up");
		Assert.Equal("1,1", Cop);
		// The pug's move puts it straight ahead of the cop, which steps onto "1,1" and takes it.
		Assert.Equal("BustedMenu", FsmState);
	}

	[Fact]
	public void Rotate_TurnsAQuarterEachTurn_AndTakesThePugItFaces()
	{
		Boot();
		StartLevel(7);
		AiRotateUnit cop = UnitManager.instance.GetAiUnit(0).GetComponent<AiRotateUnit>();
		Assert.True(cop.transform.forward == Vector3.forward);
		Play("right");
		Assert.True(cop.transform.forward == Vector3.right);
		Play("right");
		// Forward, then right, then back: each pug move turns the cop by a quarter.
		Assert.True(cop.transform.forward == Vector3.back);
		Assert.Equal(GameState.Playing, Control.instance.gameState);

		Play("up");
		// Facing the pug, the cop moves onto its cell "2,2".
		Assert.Equal("2,2", Cop);
		Assert.Equal("BustedMenu", FsmState);
	}

	[Fact]
	public void Patrol_WalksATileATurnToTheFarEndAndBack()
	{
		Boot();
		StartLevel(8);
		Play("right");
		Assert.Equal("1,1", Cop);
		Play("right", "right", "right");
		// Four turns take the cop from column 0 to column 4, one tile per turn. The next turn
		// reverses it to column 3.
		Assert.Equal("1,4", Cop);
		Play("up");
		Assert.Equal("1,3", Cop);
	}

	[Fact]
	public void Key_TheGoalWinsOnlyWithTheKey()
	{
		Boot();
		StartLevel(4);
		Play("right", "right");
		Assert.Equal("2,2", Pug);
		// Reaching the goal cell without the key does not end the level.
		Assert.Equal(GameState.Playing, Control.instance.gameState);

		// This detour collects the key before coming back to the goal.
		Play("left", "left", "up", "up", "down", "down", "right", "right");
		Assert.True(UnitManager.instance.GetPlayerUnitLogic().IsPowerupActive(PowerupType.Key));
		Assert.True(LevelManager.instance.GetActiveLevel().IsLevelCompleted());
	}

	[Fact]
	public void FenceJump_LetsThePugCrossAFence()
	{
		Boot();
		StartLevel(5);
		Play("right", "right");
		// Without the powerup, the fence stops the pug at "2,1".
		Assert.Equal("2,1", Pug);

		Play("left", "up", "up", "right", "right");
		Assert.Equal("0,2", Pug);
		Play("right");
		Assert.True(LevelManager.instance.GetActiveLevel().IsLevelCompleted());
	}

	[Fact]
	public void DoubleMove_GivesThePugTwoMovesBeforeTheCops()
	{
		Boot();
		StartLevel(6);
		Play("right", "up", "up");
		Assert.Equal("1,1", Pug);
		// After two moves following the powerup, it is still the human's turn. The cop is where
		// two turns leave it in the grab level, so the extra move gave it no turn.
		Assert.True(Control.instance.isHumanTurn);
		Assert.Equal("1,2", Cop);

		Play("up");
		Assert.True(LevelManager.instance.GetActiveLevel().IsLevelCompleted());
	}

	[Fact]
	public void NewRound_PutsThePugCopsCoinsAndPowerupsBack_AndKeepsThePoints()
	{
		Boot();
		StartLevel(7);
		Play("right", "right", "right", "right", "up", "focus false", "click PauseReplayButton");
		Assert.Equal("3,0", Pug);
		Assert.True(UnitManager.instance.GetAiUnit(0).transform.forward == Vector3.forward);
		Assert.True(Shown("Coin_3_4"));
		Assert.Equal(0, LevelManager.instance.movesTakenOnCurrentLevelPlay);
		// The replay restores the start cell, the cop's facing, the picked coin and the move
		// count, but the 10 points earned are kept.
		Assert.Equal(10, PickupManager.instance.GetTotalPoints());

		Boot();
		StartLevel(6);
		Play("right", "focus false", "click PauseReplayButton");
		// The powerup picked up before the replay is cleared and its tile shows again.
		Assert.False(UnitManager.instance.GetPlayerUnitLogic().IsAnyPowerupActive());
		Assert.True(Shown("DoubleMove_3_1"));
	}
}
