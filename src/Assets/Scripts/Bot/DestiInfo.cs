using System;
using System.Collections.Generic;

/// <summary>
/// An empty cell a bot could move a cell to: the chain of equal cells the moved cell would join
/// there, whether that is the chain it is in already, and the length of the way.
/// Sorted by way: reachable cells first, nearer before farther.
/// </summary>
public class DestiInfo : IComparable<DestiInfo>
{
	public Model.Tile Dest;
	public bool SameChain;
	public List<string> NewChain = new List<string>();
	public int Steps;
	public bool IsBlocked;

	public int CompareTo(DestiInfo other)
	{
		if(IsBlocked != other.IsBlocked)
		{
			return IsBlocked ? 1 : -1;
		}
		return Steps.CompareTo(other.Steps);
	}
}
