using UnityEngine;

namespace ZENVINIA
{
	/// <summary>
	/// Popup of the career screen showing the player against the chosen opponent.
	/// </summary>
	public class VersusPopup : MonoBehaviour
	{
	}
}
