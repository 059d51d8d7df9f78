/// <summary>
/// What a bot move from OTile to DTile would bring, as the board works it out before moving.
/// </summary>
public class MoveResult
{
	public Model.Tile OTile;
	public Model.Tile DTile;
	// no free path from OTile to DTile
	public bool IsBlocked;
	public bool IsMearge;
	public bool IsOnEadge;
	// empty and filled cells around the destination
	public int DENeighbours;
	public int DFNeighbours;
	public int MoveStep;
	// points of the merges the move makes
	public int PosScore;
	// equal cells joined at the destination after the move, and their sum
	public int ChainLength;
	public int ChainValue;
}
