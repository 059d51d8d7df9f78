/*
 * Handles the buttons on the end-of-match result screen. Show stores the result and resets
 * categoriesShown; Rematch, Leave and Retry each first check for a single-player TruckerResult,
 * which takes its own short path, and otherwise use MultiplayerState, the current battle on Client
 * and callbacks stored on ZENVINIAManager to decide where to go next. Category choosing needs the
 * view to be a TruckerResultWindowView.
 */
using UnityEngine;
using MiniJSON;
using System;

namespace ZENVINIA
{
	public class ResultWindowControl : WindowControl
	{
		ResultWindowView resultWindowView;

		Result resultShown;
		bool categoriesShown = false;

		public void Show(Result result)
		{
			Init();

			if (!Show())
				return;

			categoriesShown = false;
			resultShown = result;
			resultWindowView.Show(result);

		}

		void Init()
		{
			if (isInitialized)
				return;

			base.Init();

			resultWindowView = GetComponent<ResultWindowView>();

			isInitialized = true;
		}

		/// <summary>
		/// Needs the view to be a TruckerResultWindowView, or the cast throws an
		/// InvalidCastException.
		/// </summary>
		public void ShowCategoryChoose()
		{
			if (!ZENVINIAManager.Instance.categoriesUsed)
			{
				Debug.Log("categories were not used");
				return;
			}
			categoriesShown = true;
			((TruckerResultWindowView)resultWindowView).ShowCategoryChoose();
		}

		public Category GetChosenCategory()
		{
			Debug.Log("zwracana kategoria to null: " + (((TruckerResultWindowView)resultWindowView).GetChosenCategory() == null));
			if (((TruckerResultWindowView)resultWindowView).GetChosenCategory() != null)
				Debug.Log("Wybrana kategoria to: " + ((TruckerResultWindowView)resultWindowView).GetChosenCategory().categoryName);
			return ((TruckerResultWindowView)resultWindowView).GetChosenCategory();
		}

		public void RematchButton()
		{
			if (resultShown.GetType() == typeof(TruckerResult))
			{
				if (((TruckerResult)resultShown).type == TruckerResult.ResultType.SinglePlayer)
				{
					ZENVINIAHandler.OnSingleResultScreenContinueButton();
					Hide();
					return;
				}
			}

			// When challenged with categories in use, the first press only opens the category
			// chooser and sets categoriesShown; the next press goes on with the rematch.
			if (ZENVINIAManager.Instance.categoriesUsed && MultiplayerState.wasChallenged && !categoriesShown)
			{
				ShowCategoryChoose();
				return;
			}

			// With Facebook enabled, a friend battle, or a battle against a non-guest opponent
			// when not challenged, sends a Facebook invite and counts a round with a friend.
			if (MultiplayerSettings.isFacebookEnabled)
			{
				if (MultiplayerState.actionOnReportScore == MultiplayerState.ActionOnReportScore.StartBattleWithFriend)
				{
					Client.Instance.fbHandler.InviteOnFacebook();
					ZENVINIAStatistics.RoundWithFriendPlayed();
				}
				else if (MultiplayerState.actionOnReportScore == MultiplayerState.ActionOnReportScore.StartBattle
						 && Client.Instance.curBattle != null
						 && !String.IsNullOrEmpty(Client.Instance.curBattle.opponentId)
						 && !Client.Instance.curBattle.isOpponentAGuest && !MultiplayerState.wasChallenged)
				{
					Client.Instance.fbHandler.InviteOnFacebook(Client.Instance.curBattle.opponentId);
					ZENVINIAStatistics.RoundWithFriendPlayed();
				}
			}

			// The stored callback runs once and is then cleared.
			ZENVINIAManager.Instance.CallbackIfNoRetry.Invoke();
			ZENVINIAManager.Instance.CallbackIfNoRetry = null;

			// No rematch when isAba is set, there is no current battle or the player was not
			// challenged: return to the main and map screens, then to the battle screen unless the
			// Facebook prompt counter returns true.
			if (MultiplayerSettings.isAba || Client.Instance.curBattle == null || !MultiplayerState.wasChallenged)
			{
				ZENVINIAManager.Instance.ShowMainMultiplayerScreenAction.Invoke();
				ZENVINIAHandler.OnBackToMapScreen();
				if (ZENVINIAManager.Instance.zenviniaScreen != null)
				{
					if (ZENVINIAManager.Instance.zenviniaScreen.fbPromptPopup != null)
					{
						if (!ZENVINIAManager.Instance.zenviniaScreen.fbPromptPopup.IncrementCounter(true))
						{
							ZENVINIAHandler.OnBackToBattleScreen();
						}
					}
					else
					{
						ZENVINIAHandler.OnBackToBattleScreen();
					}
				}
			}
			else if (Client.Instance.curBattle != null && MultiplayerState.wasChallenged)
			{
				// Rematch: advances the battle's round and clears wasChallenged before starting
				// the next challenge.
				ZENVINIAHandler.OnTracking(ZENVINIATrackingType.ResultScreenRematch);
				Client.Instance.curBattle.currentRound++;
				MultiplayerState.wasChallenged = false;

				GameSession.PlayChallenge(Client.Instance.curBattle, null);
			}

			Hide();
		}

		public void LeaveButton()
		{

			if (resultShown.GetType() == typeof(TruckerResult))
			{
				if (((TruckerResult)resultShown).type == TruckerResult.ResultType.SinglePlayer)
				{
					Hide();
					return;
				}
			}

			ZENVINIAManager.Instance.CallbackIfNoRetry.Invoke();
			ZENVINIAManager.Instance.CallbackIfNoRetry = null;

			ZENVINIAHandler.OnTracking(ZENVINIATrackingType.ResultScreenNotNow);

			if (ZENVINIAManager.Instance.zenviniaScreen != null)
			{
				if (ZENVINIAManager.Instance.zenviniaScreen.fbPromptPopup != null)
				{
					// When the Facebook prompt counter returns true, Leave stops here and the
					// result window stays open.
					if (ZENVINIAManager.Instance.zenviniaScreen.fbPromptPopup.IncrementCounter(true))
					{
						return;
					}
				}
			}

			ZENVINIAManager.Instance.ShowMainMultiplayerScreenAction.Invoke();

			ZENVINIAHandler.OnBackToMapScreen();

			ZENVINIASingleton<ScreenControl>.Instance.battleWindowControl.Show();
			Hide();
		}

		public void RetryButton()
		{
			if (resultShown.GetType() == typeof(TruckerResult))
			{
				if (((TruckerResult)resultShown).type == TruckerResult.ResultType.SinglePlayer)
				{
					Hide();
					ZENVINIAHandler.OnSingleResultScreenRetryButton();
					return;
				}
			}

			// Each retry uses one from the count, so 2 becomes 1 and the stored challenge is
			// replayed; at 0 only a log line is written and the window stays open.
			if (ZENVINIAStatistics.retries > 0)
			{
				ZENVINIAStatistics.retries--;
				ZENVINIAManager.Instance.PlayChallengeToRecall.Invoke();
				Hide();
			}
			else
			{
				Debug.Log("Temporary lack of retries shop, will be done later");
			}
		}
	}
}
