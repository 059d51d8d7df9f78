using System;

// The messages of the friend challenge panel (GUtility.ShowMMes).
public enum MMesType
{
	FriendStatus,
	FriendBusy,
	YouHasOlder,
	FriendHasOlder
}
