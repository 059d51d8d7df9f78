using System;

/// <summary>
/// The bot's pace while the player leads it by more than Score4Dif points: the wait between two
/// moves (NM) and between the two taps of a move (NT), in seconds, and how many moves it makes
/// before one deliberately blocked move.
/// </summary>
[Serializable]
public class Timing
{
	public int Score4Dif;
	public int BlockMoveAfter;
	public float MinTimeNM;
	public float MaxTimeNM;
	public float MinTimeNT;
	public float MaxTimeNT;
}
