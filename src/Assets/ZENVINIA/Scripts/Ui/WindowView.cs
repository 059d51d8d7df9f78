using UnityEngine;

namespace ZENVINIA
{
	/// <summary>
	/// Base of the view lying beside a window control on the same object.
	/// </summary>
	public class WindowView : MonoBehaviour
	{
		public enum DoesOverrideWindowControlTakingControl
		{
			DontOverride,
			TakesControl
		}

		public DoesOverrideWindowControlTakingControl doesOverrideWindowControlTakingControl = DoesOverrideWindowControlTakingControl.DontOverride;
	}
}
