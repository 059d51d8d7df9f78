/*
 * Shows the avatar picker before a challenge and, on Play, either starts the challenge or
 * sometimes shows a popup offering an avatar the player does not yet have. The popups are rationed
 * by counters and intervals on ZENVINIAStatistics, kept separately for a player who was challenged
 * and one who is challenging. Show must run first so that the view, the category and the
 * challenged flag are set.
 */
using UnityEngine;
using System;

namespace ZENVINIA
{
	public class ChooseAvatarWindowControl : WindowControl
	{
		ChooseAvatarWindowView chooseAvatarWindowView;

		bool isChallenged = false;
		/// <summary>
		/// Kept across Show calls, because a null category leaves the previous choice in place.
		/// </summary>
		Category chosenCategory = null;

		public void Show(Category category = null, Avatar avatar = null, bool isChallenged = false, string opponentName = null, Sprite opponentPicture = null)
		{
			Init();

			if (!base.Show())
				return;

			this.isChallenged = isChallenged;

			if (category != null)
				chosenCategory = category;

			chooseAvatarWindowView.Show(ConfigurationManager.GetAvatars(), category, avatar, isChallenged, opponentName, opponentPicture);
		}

		public void Init()
		{
			if (isInitialized)
				return;

			base.Init();

			chooseAvatarWindowView = GetComponent<ChooseAvatarWindowView>();

			isInitialized = true;
		}

		/// <summary>
		/// With no avatar given, uses the one currently selected in the view.
		/// </summary>
		public void PlayChallengeWithAvatar(Avatar chosenAvatar = null)
		{
			ZENVINIAManager.Instance.PlayChallengeWithCategory(
				chosenCategory,
				chosenAvatar == null ? chooseAvatarWindowView.playerAvatarSubview.GetSelectedAvatar() : chosenAvatar);
		}

		public void PlayButton()
		{
			// Play goes ahead only for an owned avatar or after a watched video; the video flag is
			// cleared here, so one video unlocks a single play.
			if (chooseAvatarWindowView.playerAvatarSubview.IsSelectedAvatarOwned() || AvatarForVideoManager.videoWatched)
			{
				AvatarForVideoManager.videoWatched = false;
				if (isChallenged)
				{
					// When challenged, a prompt is considered only if the opponent's avatar sits
					// later in the configured list than the player's choice and some unavailable
					// avatar at or above the opponent's exists.
					if (ConfigurationManager.GetAvatars().IndexOf(ConfigurationManager.GetAvatar(ZENVINIAManager.Instance.opponentAvatar.avatarId)) >
						ConfigurationManager.GetAvatars().IndexOf(chooseAvatarWindowView.playerAvatarSubview.GetSelectedAvatar())
						&& ConfigurationManager.GetLowestUnavailableAvatarAboveOrEqualIfMaxGiven(ZENVINIAManager.Instance.opponentAvatar.avatarId) != null)
					{
						ZENVINIAStatistics.promptChallengedCounter++;
						// Every interval-th qualifying play shows the popup instead of starting;
						// an interval of 0 or less turns prompts off. With interval 3 and free
						// interval 2, plays 1 and 2 start the game, play 3 shows a Regular popup
						// and play 6 a Free one.
						if (ZENVINIAStatistics.promptChallengedInterval > 0 && ZENVINIAStatistics.promptChallengedCounter >= ZENVINIAStatistics.promptChallengedInterval)
						{
							ZENVINIAStatistics.promptChallengedCounter = 0;
							ZENVINIAStatistics.promptChallengedFreeCounter++;
							if (ZENVINIAStatistics.promptChallengedFreeCounter >= ZENVINIAStatistics.promptChallengedFreeInterval)
							{
								ZENVINIAStatistics.promptChallengedFreeCounter = 0;
							}
							ZENVINIAManager.Instance.categoryView.avatarPromptPopup.ShowPopup(ConfigurationManager.GetLowestUnavailableAvatarAboveOrEqualIfMaxGiven(ZENVINIAManager.Instance.opponentAvatar.avatarId),
								ZENVINIAStatistics.promptChallengedFreeCounter == 0 ? AvatarPromptPopup.PromptVariant.Free : AvatarPromptPopup.PromptVariant.Regular, AvatarPromptPopup.PromptType.Challenged);
						}
						else
						{
							PlayChallengeWithAvatar();
						}
					}
					else
					{
						PlayChallengeWithAvatar();
					}
				}
				else
				{
					// When challenging, the prompt is based on the lowest unavailable avatar above
					// the selected one, with the same counter rules.
					if (ConfigurationManager.GetLowestUnavailableAvatarAboveGiven(chooseAvatarWindowView.playerAvatarSubview.GetSelectedAvatar().avatarId) != null)
					{
						ZENVINIAStatistics.promptChallengingCounter++;
						if (ZENVINIAStatistics.promptChallengingInterval > 0 && ZENVINIAStatistics.promptChallengingCounter >= ZENVINIAStatistics.promptChallengingInterval)
						{
							ZENVINIAStatistics.promptChallengingCounter = 0;
							ZENVINIAStatistics.promptChallengingFreeCounter++;
							if (ZENVINIAStatistics.promptChallengingFreeCounter >= ZENVINIAStatistics.promptChallengingFreeInterval)
							{
								ZENVINIAStatistics.promptChallengingFreeCounter = 0;
							}
							ZENVINIAManager.Instance.categoryView.avatarPromptPopup.ShowPopup(ConfigurationManager.GetLowestUnavailableAvatarAboveGiven(chooseAvatarWindowView.playerAvatarSubview.GetSelectedAvatar().avatarId),
								ZENVINIAStatistics.promptChallengingFreeCounter == 0 ? AvatarPromptPopup.PromptVariant.Free : AvatarPromptPopup.PromptVariant.Regular, AvatarPromptPopup.PromptType.Challenging);
						}
						else
						{
							PlayChallengeWithAvatar();
						}
					}
					else
					{
						PlayChallengeWithAvatar();
					}
				}
			}
		}
	}
}
