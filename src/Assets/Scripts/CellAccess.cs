/// <summary>
/// Multiplayer: which cells a player may move (MPCellToAccess) or merge with (MPCellToMearge).
/// </summary>
public enum CellAccess
{
	AnyCell,
	OwnCell
}
