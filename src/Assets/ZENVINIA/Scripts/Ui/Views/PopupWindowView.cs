using UnityEngine;
using UnityEngine.UI;

namespace ZENVINIA
{
	public class PopupWindowView : WindowView
	{
		public Text messageText;
		public Text positiveButtonText;
		public Text negativeButtonText;
		public GameObject negativeButton;

		public void Show(string messageKey, PopupMode popupMode, string positiveButtonKey, string negativeButtonKey)
		{
			messageText.text = Translator.GetText(messageKey, messageKey);

			positiveButtonText.text = Translator.GetText(positiveButtonKey ?? "OK", "OK");
			negativeButtonText.text = Translator.GetText(negativeButtonKey ?? "Cancel", "CANCEL");

			negativeButton.SetActive(popupMode == PopupMode.OKCancel);
		}

		public void RefreshMessageText(string message)
		{
			messageText.text = message;
		}
	}
}
