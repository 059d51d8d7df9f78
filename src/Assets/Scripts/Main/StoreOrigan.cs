using System;

// Where the store was opened from, so that a purchase can resume what the player was doing.
public enum StoreOrigan
{
	None,
	BetScreen,
	UndoPower,
	RemoveTilePower
}
