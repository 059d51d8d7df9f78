using UnityEngine;
using System.Collections.Generic;

namespace ZENVINIA
{
	/// <summary>
	/// Result view which lets the player choose the category of the next round.
	/// </summary>
	public class TruckerResultWindowView : ResultWindowView
	{
		public GameObject categoryChoosePanel;
		/// <summary>List of CategoryPanels; the category shown at the top is the chosen one.</summary>
		public ScrollableList categoriesList;

		public void ShowCategoryChoose()
		{
			categoryChoosePanel.SetActive(true);
			categoriesList.SetValue(ConfigurationManager.GetCategories());
		}

		public Category GetChosenCategory()
		{
			if (!categoryChoosePanel.activeSelf || categoriesList.elements.Count == 0)
				return null;

			return ((CategoryPanel)categoriesList.elements[0]).displayedCategory;
		}
	}
}
