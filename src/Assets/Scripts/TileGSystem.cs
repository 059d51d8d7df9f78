using System;

/// <summary>
/// How many new cells come after a move without merge: GenNumber while at most ECell cells are empty.
/// The mode's list is sorted by ECell ascending.
/// </summary>
[Serializable]
public class TileGSystem
{
	public int ECell;
	public int GenNumber;
}
