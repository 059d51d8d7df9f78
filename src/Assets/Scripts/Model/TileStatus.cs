namespace Model
{
	/// <summary>
	/// What holds a cell. In multiplayer with own cells or different colours a filled cell
	/// belongs to the first (Player1 = 5) or the second player (Player2 = 6).
	/// </summary>
	public enum TileStatus
	{
		Free = 0,
		Filled = 1,
		Player1 = 5,
		Player2 = 6
	}
}
