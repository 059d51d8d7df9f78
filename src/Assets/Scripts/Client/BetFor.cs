using System;

// What the bet screen was opened for.
public enum BetFor
{
	Random,
	FriendChallenge
}
