using UnityEngine;

namespace ZENVINIA
{
	/// <summary>
	/// Row of a ScrollableList: shows one value, or hides itself for null.
	/// </summary>
	public abstract class IScrollableElement : MonoBehaviour
	{
		public abstract void DisplayValue(object value);
	}
}
