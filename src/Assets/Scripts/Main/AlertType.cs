using System;

// Which popup is on screen, so that the listeners of GUtility.CustomPoupupClickedEvent know what the click answers.
public enum AlertType
{
	None,
	NotEnoughCoin,
	MPRetryMessgae,
	Continue4Bet,
	Continue4Power,
	BoardUpdate
}
