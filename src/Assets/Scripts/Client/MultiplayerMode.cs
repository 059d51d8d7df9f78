using System;

// A match against a random opponent or a Facebook friend's challenge.
public enum MultiplayerMode
{
	Random,
	Challenge
}
