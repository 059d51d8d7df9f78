using System.Collections.Generic;

/// <summary>
/// A filled cell the bot could move: the chain of equal cells it is in and where it could go.
/// </summary>
public class CellTarget
{
	public Model.Tile Slot;
	public List<string> CurChain = new List<string>();
	public List<DestiInfo> Desti = new List<DestiInfo>();
}
