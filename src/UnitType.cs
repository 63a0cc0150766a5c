/// <summary>
/// UnitManager skips Player units when it gathers AI units, and gives AiPatrol units their patrol
/// paths.
/// </summary>
public enum UnitType
{
	Player,
	AiChase,
	AiGrab,
	AiPatrol,
	AiRotate
}
