using System;
using System.Collections.Generic;

/// <summary>
/// One undo step: the board (values comma-joined, column by column), the score and the next cells.
/// </summary>
[Serializable]
public class UndoData
{
	public string LastBoard = string.Empty;
	public int LastScore;
	public List<RandValueInfo> LastNext = new List<RandValueInfo>();
}
