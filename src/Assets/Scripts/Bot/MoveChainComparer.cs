using System.Collections.Generic;

/// <summary>
/// Orders bot moves that merge nothing best first: the longer chain of equal cells, then the
/// bigger chain value, then the destination with fewer empty cells around, then the shorter way.
/// Named in the bot settings (BotType.NonCombinatonComparer).
/// </summary>
public class MoveChainComparer : IComparer<MoveResult>
{
	public int Compare(MoveResult a, MoveResult b)
	{
		int c = b.ChainLength.CompareTo(a.ChainLength);
		if(c != 0)
		{
			return c;
		}
		c = b.ChainValue.CompareTo(a.ChainValue);
		if(c != 0)
		{
			return c;
		}
		c = a.DENeighbours.CompareTo(b.DENeighbours);
		if(c != 0)
		{
			return c;
		}
		return a.MoveStep.CompareTo(b.MoveStep);
	}
}
