/*
 * Shows reward popups one at a time: a reward that arrives while this window is registered is
 * queued, and each Hide shows the oldest queued reward. The handler is told the amount only when a
 * reward is actually displayed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZENVINIA
{
	public class RewardWindowControl : WindowControl
	{
		RewardWindowView rewardWindowView;

		private List<Reward> queuedRewards = new List<Reward>();

		public void Show(Reward reward)
		{
			Init();

			if (isRegistered)
			{
				queuedRewards.Add(reward);
				return;
			}

			if (!Show())
				return;

			ZENVINIAHandler.OnReward(reward.amount);
			rewardWindowView.Show(reward);
		}

		void Init()
		{
			if(isInitialized)
				return;

			base.Init();

			rewardWindowView = GetComponent<RewardWindowView>();
		}

		public void Hide()
		{
			base.Hide();

			if (queuedRewards.Count != 0)
			{
				Show(queuedRewards[0]);
				queuedRewards.RemoveAt(0);
			}
		}

		public void ShareButton()
		{
		}

		public void CloseButton()
		{
			Hide();
		}
	}
}
