using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ZENVINIA
{
	/// <summary>
	/// List showing a window of its values in a fixed set of rows (elements); scrolling moves the window.
	/// </summary>
	public class ScrollableList : MonoBehaviour
	{
		/// <summary>The rows, top to bottom.</summary>
		public List<IScrollableElement> elements = new List<IScrollableElement>();
		/// <summary>Object holding the rows.</summary>
		public GameObject elementsParent;

		private IList values = new List<object>();
		/// <summary>Index of the value shown in the top row.</summary>
		private int firstIndex;

		public void SetValue(IList values)
		{
			this.values = values;
			firstIndex = Mathf.Clamp(firstIndex, 0, MaxFirstIndex());

			Refresh();
		}

		/// <summary>
		/// Scrolls so that the entry at index is in view (in the middle where possible).
		/// Nothing is animated: the rows show their new values at once.
		/// </summary>
		public void ScrollTo(int index, bool immediate, bool animate = false)
		{
			if (index < 0)
				index = 0;

			firstIndex = Mathf.Clamp(index - elements.Count / 2, 0, MaxFirstIndex());

			Refresh();
		}

		/// <summary>
		/// Index of the entry shown in the row at position.
		/// </summary>
		public int GetEntryIndexAtPosition(int position)
		{
			return firstIndex + position;
		}

		private int MaxFirstIndex()
		{
			return Mathf.Max(0, values.Count - elements.Count);
		}

		private void Refresh()
		{
			for (int i = 0; i < elements.Count; i++)
			{
				int index = GetEntryIndexAtPosition(i);
				elements[i].DisplayValue(index < values.Count ? values[index] : null);
			}
		}
	}
}
