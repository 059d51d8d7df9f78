using UnityEngine;
using UnityEngine.EventSystems;

namespace ZENVINIA
{
	/// <summary>
	/// Tab of the career window (Global / Country / Friends).
	/// </summary>
	public class CareerTab : MonoBehaviour, IPointerClickHandler
	{
		public GameObject selectedState;
		public GameObject unselectedState;

		private System.Action onClick;

		public void Init(System.Action onClick)
		{
			this.onClick = onClick;
		}

		public void SetActive(bool selected)
		{
			selectedState.SetActive(selected);
			unselectedState.SetActive(!selected);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (onClick != null)
				onClick();
		}
	}
}
