/// <summary>
/// The phases Control steps through: Setup waits for the menus to close, Playing runs the turns,
/// and a won or lost level is handled once before the state goes back to None.
/// </summary>
public enum GameState
{
	None,
	Setup,
	Playing,
	LevelWon,
	LevelLost
}
