/// <summary>
/// The four move directions, with None first as the enum's default value.
/// </summary>
public enum UnitMoveDirection
{
	None,
	Up,
	Down,
	Left,
	Right
}
