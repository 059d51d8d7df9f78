using UnityEngine;
using System.Collections.Generic;

namespace ZENVINIA
{
	/// <summary>
	/// Holds every ZENVINIA window and knows which of them are open.
	/// </summary>
	public class ScreenControl : ZENVINIASingleton<ScreenControl>
	{
		public MainWindowControl mainWindowControl;
		public BattleWindowControl battleWindowControl;
		public RankingWindowControl rankingWindowControl;
		public LoadingWindowControl loadingWindowControl;
		public CareerWindowControl careerWindowControl;
		public ResultWindowControl resultWindowControl;
		public PopupWindowControl popupWindowControl;
		public RewardWindowControl rewardWindowControl;
		public ChooseAvatarWindowControl chooseAvatarWindowControl;

		private List<WindowControl> openWindows = new List<WindowControl>();

		private void Start()
		{
			// the windows start active so that their Awake runs; none is open at start
			HideAllWindows();
		}

		public void Register(WindowControl window)
		{
			if (!openWindows.Contains(window))
				openWindows.Add(window);
		}

		public void Unregister(WindowControl window)
		{
			openWindows.Remove(window);
		}

		public bool IsAnyWindowTakingFullControl()
		{
			foreach (var window in openWindows)
			{
				if (window.isTakingFullControl)
					return true;
			}

			return false;
		}

		public void HideAllWindows()
		{
			foreach (var window in openWindows.ToArray())
			{
				window.Hide();
			}

			mainWindowControl.Hide();
			battleWindowControl.Hide();
			rankingWindowControl.Hide();
			loadingWindowControl.Hide();
			careerWindowControl.Hide();
			resultWindowControl.Hide();
			popupWindowControl.Hide();
			((WindowControl)rewardWindowControl).Hide();
			chooseAvatarWindowControl.Hide();

			MultiplayerState.isFullControlOnMulti = false;
		}
	}
}
