/// <summary>
/// How a character is unlocked: None and Prize come from the prize box, the others from
/// collectibles, three-star levels or a purchase.
/// </summary>
public enum CharUnlockCondition
{
	None,
	Prize,
	Collectible,
	LevelsWithThreeStars,
	BuyOnly
}
