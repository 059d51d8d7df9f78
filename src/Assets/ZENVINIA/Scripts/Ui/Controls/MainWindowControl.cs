/*
 * Controls the main multiplayer window, which opens the battle and ranking windows through the
 * ScreenControl singleton. Hiding it deactivates its GameObject, hides every window in
 * dependentWindows, clears the full-control flag on MultiplayerState and unregisters this window.
 */
using UnityEngine;

namespace ZENVINIA
{
	public class MainWindowControl : WindowControl
	{
		MainWindowView mainWindowView;

		//when this window is disabled all dependents should be hidden too
		public WindowControl[] dependentWindows;

		public void Show()
		{
			Init();

			if(!base.Show())
				return;
		}

		void Init()
		{
			if(isInitialized)
				return;

			base.Init();

			mainWindowView = GetComponent<MainWindowView>();

			isInitialized = true;
		}

		public void Hide()
		{
			gameObject.SetActive(false);

			foreach (var window in dependentWindows)
			{
				window.Hide();
			}

			MultiplayerState.isFullControlOnMulti = false;

			Unregister();
		}

		public void ShowBattlesButton()
		{
			ZENVINIASingleton<ScreenControl>.Instance.battleWindowControl.Show();
		}

		public void ShowRankingButton()
		{
			ZENVINIASingleton<ScreenControl>.Instance.rankingWindowControl.Show();
		}

		public void BackButton()
		{
			Hide();
		}
	}
}
