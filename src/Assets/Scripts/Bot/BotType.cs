using System;
using System.Collections.Generic;

/// <summary>
/// How the multiplayer bot plays: its timings by score difference, which moves it considers,
/// and the IComparer&lt;MoveResult&gt; classes (by type name) that rank its moves.
/// </summary>
[Serializable]
public class BotType
{
	public List<Timing> Timing = new List<Timing>();
	// also move a cell within the chain it is in already
	public bool IsCreateSameChain;
	// also move a cell into a shorter chain than its own
	public bool IsCreateSmallChain;
	public string CombinatonComparer = string.Empty;
	public string NonCombinatonComparer = string.Empty;
}
