using UnityEngine;

namespace ZENVINIA
{
	/// <summary>
	/// View of the main multiplayer window (its buttons are wired to MainWindowControl).
	/// </summary>
	public class MainWindowView : WindowView
	{
	}
}
