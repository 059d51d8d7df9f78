using System;

// Where the player stands in a multiplayer room: the creator plays first, the joiner second.
public enum PlayerStates
{
	Disconnected,
	JoiningRoom,
	InRoomAs1st,
	InRoomAs2nd
}
