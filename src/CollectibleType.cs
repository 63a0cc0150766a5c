/// <summary>
/// Collectible kinds; Scenes builds a collectible object for c001 and c002.
/// </summary>
public enum CollectibleType
{
	None,
	c001,
	c002
}
