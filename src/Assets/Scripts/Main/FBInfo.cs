using System;

// The player's identity: the Facebook user when logged in, else a guest "G_...".
[System.Serializable]
public class FBInfo
{
	public string ID = string.Empty;
	public string Name = string.Empty;
	public string PhotoURL = string.Empty;
	public string Token = string.Empty;
}
