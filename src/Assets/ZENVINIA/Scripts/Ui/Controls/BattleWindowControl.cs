using UnityEngine;

namespace ZENVINIA
{
	/// <summary>
	/// Window of the player's battles.
	/// </summary>
	public class BattleWindowControl : WindowControl
	{
		public void Show()
		{
			Init();

			base.Show();
		}

		public void Hide()
		{
			base.Hide();
		}

		void Init()
		{
			if (isInitialized)
				return;

			base.Init();

			isInitialized = true;
		}
	}
}
