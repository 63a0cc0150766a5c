/// <summary>
/// The save groups; DataStore.GetBaseIdentifier turns each into the tag prefix of its keys.
/// </summary>
public enum SaveId
{
	GameData,
	CurrentCharachter,
	CharachterUnlocks,
	Collectible,
	Sandpits,
	Levels
}
