/*
 * Shows a message popup and runs the callback for whichever button is pressed; only the callbacks
 * from the latest Show are kept.
 */
using UnityEngine;

namespace ZENVINIA
{
	public class PopupWindowControl : WindowControl
	{
		PopupWindowView popupWindowView;

		System.Action positiveCallback;
		System.Action negativeCallback;

		public void AskForConfirmation(string messageKey, System.Action ActionToConfirm)
		{
			// Cancel is wired to Hide, so the popup gets two buttons.
			Show(messageKey, ActionToConfirm, Hide, null, null);
		}

		public void Show(string key, string message, System.Action positiveCallback)
		{
			// Shows by key first, then overwrites the text with the given message.
			Show(key, positiveCallback, null, null, null);
			popupWindowView.RefreshMessageText(message);

		}

		public void Show(string messageKey, System.Action positiveCallback, System.Action negativeCallback = null, string positiveButtonKey = null, string negativeButtonKey = null)
		{
			Init();

			if (!Show())
				return;

			this.positiveCallback = positiveCallback;
			this.negativeCallback = negativeCallback;

			// A single OK button when there is no negative callback, OK and Cancel otherwise.
			popupWindowView.Show(messageKey, negativeCallback == null ? PopupMode.OK : PopupMode.OKCancel, positiveButtonKey, negativeButtonKey);
		}

		void Init()
		{
			if(isInitialized)
				return;

			base.Init();

			popupWindowView = GetComponent<PopupWindowView>();

			isInitialized = true;
		}

		public void PositiveButton()
		{
			// Hiding before the callback means a callback that opens another popup is not closed
			// straight away.
			Hide();
			if (positiveCallback != null)
			{
				positiveCallback();
			}
		}

		public void NegativeButton()
		{
			Hide();
			if (negativeCallback != null)
			{
				negativeCallback();
			}
		}
	}
}
