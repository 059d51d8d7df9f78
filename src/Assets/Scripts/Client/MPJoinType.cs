using System;

// How to enter a room once connected: a random room, a friend's named room, or a new named room.
public enum MPJoinType
{
	None,
	Random,
	JoinFixed,
	CreateFixed
}
