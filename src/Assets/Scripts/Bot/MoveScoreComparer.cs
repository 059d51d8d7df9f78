using System.Collections.Generic;

/// <summary>
/// Orders merging bot moves best first: more points, then the longer chain left behind,
/// then the shorter way. Named in the bot settings (BotType.CombinatonComparer).
/// </summary>
public class MoveScoreComparer : IComparer<MoveResult>
{
	public int Compare(MoveResult a, MoveResult b)
	{
		int c = b.PosScore.CompareTo(a.PosScore);
		if(c != 0)
		{
			return c;
		}
		c = b.ChainLength.CompareTo(a.ChainLength);
		if(c != 0)
		{
			return c;
		}
		return a.MoveStep.CompareTo(b.MoveStep);
	}
}
