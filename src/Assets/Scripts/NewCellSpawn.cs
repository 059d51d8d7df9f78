/// <summary>
/// Multiplayer: whether new cells come by themselves after a move without merge.
/// </summary>
public enum NewCellSpawn
{
	Auto
}
