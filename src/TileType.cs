/// <summary>
/// What UnitHelper finds under a destination; None means there is no tile to stand on.
/// </summary>
public enum TileType
{
	None,
	Tile,
	TileSandpit
}
