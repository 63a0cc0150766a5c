/// <summary>
/// Rare_0 is a common character; every other value counts as rare.
/// </summary>
public enum Rarity
{
	Rare_0,
	Rare_1
}
