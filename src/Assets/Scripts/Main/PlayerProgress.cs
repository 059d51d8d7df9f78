using System;
using System.Collections.Generic;

// Everything saved about the player (GUtility.PProgress).
[System.Serializable]
public class PlayerProgress
{
	public int Coins;
	public int GamePlayed;
	public bool IsTutorial = true;
	public bool IsMute;
	public string UserLang = string.Empty;

	public bool IsRemoveAds;
	public bool IsExtremeModePurchased;
	public bool IsAppLikedOnFacebook;
	public bool IsAppFollowedOnTwitter;

	public int MPWins;
	public int MultiplayerPoints;

	public FBInfo MyFBInfo = new FBInfo();
	public string PushToken = string.Empty;

	// one per mode, in the order of the mode settings
	public List<ModeProgress> Modes = new List<ModeProgress>();
}
