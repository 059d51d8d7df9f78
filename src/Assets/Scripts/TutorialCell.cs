using System;

/// <summary>
/// A cell a tutorial step places on the board.
/// </summary>
[Serializable]
public class TutorialCell
{
	public int X;
	public int Y;
	public int Value;
}
