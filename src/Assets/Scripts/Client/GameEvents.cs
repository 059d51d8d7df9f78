using System;

// The multiplayer messages between the two players; sent to the relay as the event code (a byte).
public enum GameEvents
{
	StartGame,
	TurnChange,
	RandomPlace,
	RandomGenrate,
	GameOver,
	ClickOnTile,
	TileMerge,
	UserAbondon,
	ScoreUpdate,
	ReMatch,
	PauseGame,
	UnPauseGame,
	AnotherPlayerID
}
